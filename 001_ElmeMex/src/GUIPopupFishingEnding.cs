/*
 * Plays the game-over ending. FadeOut hides fever time, fades the sound out and fades the screen
 * to black. When the fade ends, the stage objects are cleared, SetupEnding builds the ending, and
 * a fade-in starts. SetupEnding picks the character and assistant animations, inserts them next to
 * named tracks, disables the gameplay components, and re-initialises and saves the playing data.
 * It also enables FixedUpdate, which times the screen so that a touch after 4 seconds loads the
 * world map.
 */
using UnityEngine;

public class GUIPopupFishingEnding : MonoBehaviour
{
	public static GUIPopupFishingEnding shared;

	/// <summary>
	/// Static flag, cleared in Awake and set when SetupEnding runs.
	/// </summary>
	public static bool bGameEndCalled;

	private AnimationPlay aniBG;

	private AnimationPlay aniCharacter;

	private AnimationPlay aniAssistant;

	private float fShowTime;

	private void Awake()
	{
		shared = this;
		base.enabled = false;
		bGameEndCalled = false;
	}

	public void DelegateMethod_FadeInEnd()
	{
		// SetupEnding sets bEndAnimation to true; it is cleared here only after the fade-in, with
		// a loop count of 1.
		aniBG.bEndAnimation = false;
		aniBG.SetMaxLoopCnt(1);
	}

	public void DelegateMethod_FadeOutEnd()
	{
		if (ProAssistant.shared != null)
		{
			ProAssistant.shared.speech = null;
		}
		// Every stage object is destroyed and unused assets are unloaded before the ending is
		// built.
		BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.DestroyAllObject(false);
		BF2SceneLevel.shared.UnLoadUnUsedAssets();
		SetupEnding();
		SEEntireFade.Shared().FadeIn(0.5f, DelegateMethod_FadeInEnd);
	}

	public void FadeOut()
	{
		if (GUIFishingFeverTime.shared != null)
		{
			GUIFishingFeverTime.shared.Hide();
		}
		SESoundManager.shared.SetCurrentPlayingSound_FadeOutStop(1f);
		SEEntireFade.Shared().FadeOut(Color.black, 1f, DelegateMethod_FadeOutEnd);
	}

	public void SetupEnding()
	{
		bGameEndCalled = true;
		GUIStageSystemBtn.shared.Hide();
		fShowTime = 0f;
		base.enabled = true;
		aniBG = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 0);
		aniBG.SetPosition(BF2Screen.center);
		aniBG.bEndAnimation = true;
		PlayObjectBase aniTrackPlayObjectBaseForName = aniBG.GetAniTrackPlayObjectBaseForName("LIGHT");
		// The angler chooses the motion index: 2 for both ARIEL variants, 3 for both JOE variants,
		// and 1 for any other angler.
		if (StageManager.shared.angler == enANGLER.ARIEL || StageManager.shared.angler == enANGLER.ARIEL_HALLOWEEN)
		{
			aniCharacter = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 2);
		}
		else if (StageManager.shared.angler == enANGLER.JOE || StageManager.shared.angler == enANGLER.JOE_HALLOWEEN)
		{
			aniCharacter = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 3);
		}
		else
		{
			aniCharacter = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 1);
		}
		// The character goes into GUIStageCustum's manager at one past the LIGHT track's layer
		// index.
		GUIStageCustum.shared.playObjectManager.Insert(aniTrackPlayObjectBaseForName.nLayerInManager + 1, aniCharacter);
		aniCharacter.linkTrackIndex = -1;
		// Unlinked from any track, the character is placed at a fixed position.
		aniCharacter.SetPosition(480f, 320f);
		PlayObjectBase aniTrackPlayObjectBaseForName2 = aniBG.GetAniTrackPlayObjectBaseForName("BG");
		// TOBY uses motion 4. ELECTRA and every other assistant use motion 5.
		if (StageManager.shared.assistant == enASSISTANT.TOBY)
		{
			aniAssistant = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 4);
		}
		else if (StageManager.shared.assistant == enASSISTANT.ELECTRA)
		{
			aniAssistant = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 5);
		}
		else
		{
			aniAssistant = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "ENDING/GAME_OVER.ANI", 5);
		}
		// Unlike the character, the assistant is inserted into the background animation's own
		// manager, one past the BG track's layer.
		aniBG.playObjectManager.Insert(aniTrackPlayObjectBaseForName2.nLayerInManager + 1, aniAssistant);
		aniAssistant.linkTrackIndex = -1;
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 213);
		ProAssistant.shared.enabled = false;
		ProAngler.shared.enabled = false;
		GUIFishingTension.shared.enabled = false;
		// The playing data is reset as in the boss failure path, but here the tournament-mode flag
		// is passed on.
		UserStagePlayingData.shared.Init(StageManager.shared.tableStage.UIID, StageManager.bTournamentMode, false, true);
		UserInventoryInfo.shared.RemoveEquipItemZeroCountAll();
		UserStagePlayingData.shared.SaveToLocal();
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Touches earlier than 4 seconds are consumed and do nothing. fShowTime starts at 0 in
		// SetupEnding.
		if (fShowTime >= 4f)
		{
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
		}
		return true;
	}

	private void FixedUpdate()
	{
		// This runs only after SetupEnding enables the component, because Awake disables it.
		fShowTime += Time.deltaTime;
	}

	private void OnDestroy()
	{
		if (!BF2Global.bOnApplicationQuit)
		{
			shared = null;
			InputControl.shared.DEL_DelegateMethod(213);
		}
	}
}
