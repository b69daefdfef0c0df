using UnityEngine;

/// <summary>
/// Root of the ranking screen, built when a ranking button is touched: the type menu, the fish
/// world records and one leaderboard page, centred on the screen, with a back button. Back goes
/// from a page to the type menu, and from the menu out of the screen.
/// </summary>
public class GUIRankingMain : MonoBehaviour
{
	const int TOUCH_ORDER = -59990;

	public static GUIRankingMain			shared = null;

	public PlayObjectPanel					panel;
	public GUIRankingTypeSelect				guiTypeSelect;
	public GUIRankingWorldRecord			guiWorldRecord;
	public GUIRankingDetailPage				guiDetailPage;
	// Holder of the last reset record, shown on the type menu when known.
	public CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo					resetRank;
	AnimationPlay							aniBack;

	void Awake()
	{
		shared = this;

		PlayObjectBase guiCustum = BF2Global.shared.GetCurrentGUICustum();
		panel = PlayObjectPanel.CreatePanel(guiCustum, "GUIRankingMain");
		panel.SetPosition(-guiCustum.GetWorldPosition() + BF2Screen.center);

		guiTypeSelect	= gameObject.AddComponent<GUIRankingTypeSelect>();
		guiWorldRecord	= gameObject.AddComponent<GUIRankingWorldRecord>();
		guiDetailPage	= gameObject.AddComponent<GUIRankingDetailPage>();

		aniBack = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/UI_MAIN_BACK.ANI", 0);
		aniBack.SetPosition(395f, 280f);
		aniBack.playEndDelegate = PlayEndDelegate;

		guiTypeSelect.Show();
		panel.UpdateAnimationRecursively();

		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, TOUCH_ORDER);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, TOUCH_ORDER);
	}

	void PlayEndDelegate(PlayObjectBase obj)
	{
		// The entry clip settles into the idle clip.
		if(aniBack.CurrAniIdx == 0)
		{
			aniBack.SetAnimation(1);
		}
	}

	bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(aniBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BF2Sound.PlayButtonPush();
			BackPressed();
			return true;
		}
		return false;
	}

	bool BackPressed()
	{
		if(PlayObjectTransitionManager.shared.IsContain(panel))
		{
			return true;
		}
		if(guiDetailPage.bShow || guiWorldRecord.panel.gameObject.activeSelf)
		{
			guiDetailPage.Hide();
			guiWorldRecord.Hide();
			guiTypeSelect.Show();
			return true;
		}
		Close();
		return true;
	}

	void Close()
	{
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_Close);
	}

	void PlayObjectTransitionEndDelegate_Close(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);
		if(panel != null)
		{
			panel.Destroy();
		}
		InputControl.shared.DEL_DelegateMethod(TOUCH_ORDER);
		InputControl.shared.DEL_DelegateMethod_BackPressed(TOUCH_ORDER);
		shared = null;
	}
}
