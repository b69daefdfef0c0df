/*
 * Shows a timed speech-bubble explanation: SetPopupTobyOption stores the text table ID, parent and
 * exit callback in static fields that Awake reads. Awake builds the bubble, fades it in and
 * registers TouchToby under input ID -69998, while FixedUpdate counts the time it has been shown.
 * A touch after 3 seconds, or reaching 7 seconds, starts HideMinigameExplain. That method fades
 * the bubble out over one second, and the fade's end callback destroys everything, removes the
 * handler and runs the exit callback.
 */
using UnityEngine;

public class GUIPopup_TOBY : GUIPopupFishingPlayInfo_Minigame
{
	public delegate void ExitProcessFunction();

	private static PlayObjectBase parentObject = null;

	private static uint uExplainTableID;

	private static ExitProcessFunction exitProcess;

	public static void SetPopupTobyOption(uint id, PlayObjectBase obj, ExitProcessFunction exit)
	{
		uExplainTableID = id;
		parentObject = obj;
		exitProcess = exit;
	}

	protected override void Awake()
	{
		if (!(parentObject == null))
		{
			aniMinigameExplain = AnimationPlay.CreateAnimationPlay(parentObject, BF2FilePath.BUILTIN + "UI/MINI_TOBY_SPEECH.ANI", 0);
			aniMinigameExplain.SetPosition(500f, 320f);
			aniMinigameExplain.SetMaxLoopCnt(1);
			SETextMesh_Play sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(aniMinigameExplain.GetAniTrackPlayObjectBaseForName("WORD"), uExplainTableID);
			sETextMesh_Play.SetLeftUpAlignment();
			sETextMesh_Play.SetPosition(-340f, -45f);
			panel = PlayObjectPanel.CreatePanel(parentObject);
			panel.name = "GUIPopupFishingPlayInfo_Minigame";
			panel.SetPosition(BF2Screen.center);
			panel.SetColor(new Color(1f, 1f, 1f, 0f));
			bExplainMinigame = true;
			aniMinigameExplain.gameObject.SetActive(value: true);
			PlayObjectTransitionColor.CreateTransitionFadeIn(aniMinigameExplain, 1f, null);
			fShowTime = 0f;
			Show();
			InputControl.shared.ADD_DelegateMethod(TouchToby, null, null, -69998);
		}
	}

	public bool TouchToby(Vector2 vLTPos, BF2Touch touch)
	{
		// Touches before 3 seconds are ignored but still return true; for example, a tap at 2.5 s
		// does nothing, while a tap at 3.2 s starts the close.
		if (bExplainMinigame && fShowTime >= 3f)
		{
			HideMinigameExplain();
		}
		return true;
	}

	protected override void FixedUpdate()
	{
		if (bExplainMinigame)
		{
			fShowTime += Time.deltaTime;
			// Without any tap the bubble closes by itself once 7 seconds have accumulated.
			if (fShowTime >= 7f)
			{
				HideMinigameExplain();
			}
		}
	}

	protected override void HideMinigameExplain()
	{
		base.enabled = false;
		// Clearing bExplainMinigame keeps both FixedUpdate and TouchToby from starting the
		// fade-out a second time.
		bExplainMinigame = false;
		PlayObjectTransitionColor.CreateTransition(aniMinigameExplain, new Color(1f, 1f, 1f, 0f), 1f, 0, TransitionColorEnd_ExplainTOBY);
	}

	public void TransitionColorEnd_ExplainTOBY(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		aniMinigameExplain.Destroy();
		aniMinigameExplain = null;
		panel.Destroy();
		panel = null;
		InputControl.shared.DEL_DelegateMethod(-69998);
		exitProcess();
	}

	protected override void OnDestroy()
	{
	}
}
