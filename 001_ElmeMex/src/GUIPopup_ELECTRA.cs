/*
 * Shows a news-scroll explanation popup whose text ID, parent object and three callbacks come from
 * static fields that SetPopupElectraOption must fill before the component's Awake runs. Awake
 * builds the scroll animation with its text and an exit-button sprite. It fades the scroll in
 * while scaling it from zero to full size over one second, and registers TouchElectra under input
 * ID -69997. Tapping the exit button only reports to a callback; teardown happens in
 * HideMinigameExplain, which destroys the objects, removes the touch handler and runs the exit
 * callback once.
 */
using UnityEngine;

public class GUIPopup_ELECTRA : GUIPopupFishingPlayInfo_Minigame
{
	public delegate void deleProcessFunction();

	public static PlayObjectBase parentObject = null;

	private static uint uExplainTableID;

	private static deleProcessFunction exitProcess;

	private static deleProcessFunction deleOpenEnd;

	private static deleProcessFunction deleClickExitButton;

	private SpritePlay exitMessagePaperButton;

	public AnimationPlay GetAniMinigameExplain()
	{
		return aniMinigameExplain;
	}

	/// <summary>
	/// The values are static, so every instance shares them and a later call overwrites them for
	/// the next popup built.
	/// </summary>
	public static void SetPopupElectraOption(uint id, PlayObjectBase obj, deleProcessFunction exit, deleProcessFunction openEnd, deleProcessFunction clickExitButton)
	{
		uExplainTableID = id;
		parentObject = obj;
		exitProcess = exit;
		deleOpenEnd = openEnd;
		deleClickExitButton = clickExitButton;
	}

	protected override void Awake()
	{
		// Without a parent object nothing is built and no touch handler is registered.
		if (!(parentObject == null))
		{
			aniMinigameExplain = AnimationPlay.CreateAnimationPlay(parentObject, BF2FilePath.BUILTIN_UI_SPLIT + "NEWS_SCROLL/UI_NEWS_SCROLL.ANI", 1);
			aniMinigameExplain.SetPosition(480f, 320f);
			SETextMesh_Play sETextMesh_Play = SETextMesh_Play.CreateTextMeshPlay(aniMinigameExplain.GetAniTrackPlayObjectBaseForName("Layer 1"), uExplainTableID);
			sETextMesh_Play.SetLeftUpAlignment();
			sETextMesh_Play.SetPosition(-312f, -163f);
			sETextMesh_Play.UpdateAnimationRecursively();
			exitMessagePaperButton = SpritePlay.CreateSpritePlay(aniMinigameExplain, BF2FilePath.BUILTIN_UI_SPLIT + "NEWS_SCROLL/UI_NEWS_SCROLL.ISP", 7);
			exitMessagePaperButton.SetPosition(338f, -232f);
			exitMessagePaperButton.SetScale(0.8f);
			panel = PlayObjectPanel.CreatePanel(parentObject);
			panel.name = "GUIPopupFishingPlayInfo_Minigame";
			panel.SetPosition(BF2Screen.center);
			panel.SetColor(Color.white);
			bExplainMinigame = true;
			aniMinigameExplain.gameObject.SetActive(value: true);
			PlayObjectTransitionColor.CreateTransitionFadeIn(aniMinigameExplain, 1f, null);
			fShowTime = 0f;
			Show();
			// The same ID, -69997, is used to remove this handler in HideMinigameExplain and
			// OnDestroy.
			InputControl.shared.ADD_DelegateMethod(TouchElectra, null, null, -69997);
			// Scale is forced to zero and applied before the grow transition so the scroll starts
			// collapsed; when the one-second scale-up ends, deleOpenNewsScrollPage runs the
			// open-end callback if one was given.
			aniMinigameExplain.SetScale(Vector2.zero);
			aniMinigameExplain.UpdateAnimationRecursively();
			PlayObjectTransitionScale.CreateTransition(aniMinigameExplain, Vector2.one, 1f, -1000, deleOpenNewsScrollPage);
		}
	}

	private void deleOpenNewsScrollPage(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if (deleOpenEnd != null)
		{
			deleOpenEnd();
		}
	}

	private void CloseNewsScrollPage(PlayObjectBase obj)
	{
		HideMinigameExplain();
	}

	/// <summary>
	/// Overridden empty, so no per-step timing runs here and the popup closes only when
	/// HideMinigameExplain is called.
	/// </summary>
	protected override void FixedUpdate()
	{
	}

	private bool TouchElectra(Vector2 vLTPos, BF2Touch touch)
	{
		// Returns false whether or not the exit button was hit; a hit only notifies
		// deleClickExitButton and does not close the popup here.
		if (exitMessagePaperButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) && deleClickExitButton != null)
		{
			deleClickExitButton();
		}
		return false;
	}

	protected override void HideMinigameExplain()
	{
		base.enabled = false;
		// If the panel sits under another PlayObjectPanel, destroying that parent is the whole
		// teardown; otherwise the animation and the panel are destroyed one by one.
		PlayObjectPanel playObjectPanel = panel.parentPlayObject as PlayObjectPanel;
		if (playObjectPanel != null)
		{
			playObjectPanel.Destroy();
			playObjectPanel = null;
		}
		else
		{
			if (aniMinigameExplain != null)
			{
				aniMinigameExplain.Destroy();
				aniMinigameExplain = null;
			}
			if (panel != null)
			{
				panel.Destroy();
				panel = null;
			}
		}
		InputControl.shared.DEL_DelegateMethod(-69997);
		// exitProcess is cleared after it runs, so a repeated hide does not call it again.
		if (exitProcess != null)
		{
			exitProcess();
			exitProcess = null;
		}
	}

	protected override void OnDestroy()
	{
		// During application quit the input handler is left registered.
		if (!BF2Global.bOnApplicationQuit)
		{
			InputControl.shared.DEL_DelegateMethod(-69997);
		}
	}
}
