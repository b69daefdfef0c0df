/*
 * Sets up the main menu. It registers itself as the shared stage transform and attaches each
 * main-menu component to its game object. It then jumps straight to the multi, single or option
 * screen named by MainMenuManager.initMenuLevel, hiding the title buttons and user info on the
 * way. initMenuLevel is reset to TITLE at the end, so each requested jump happens only once.
 */
using UnityEngine;

public class GUIMainMenuCustum : BF2Stage_Transform
{
	public static GUIMainMenuCustum shared;

	protected override void Awake()
	{
		UserProfileInfo.shared.checkLevelAchievementComplete();
		base.Awake();
		// shared must be set before the AddComponent calls. In Unity, AddComponent runs each
		// component's Awake at once, and components such as GUIMainMenuMultiBtns create their
		// children under GUIMainMenuCustum.shared.
		shared = this;
		PlayObjectRoot.shared.playObjectManager.Insert(100000, this);
		base.gameObject.AddComponent<GUIMainMenuTitleBtns>();
		base.gameObject.AddComponent<GUIMainMenuUserInfo>();
		base.gameObject.AddComponent<GUIMainMenuSingleInfos>();
		base.gameObject.AddComponent<GUIMainMenuSingleBtns>();
		base.gameObject.AddComponent<GUIMainMenuMultiInfos>();
		base.gameObject.AddComponent<GUIMainMenuMultiBtns>();
		base.gameObject.AddComponent<GUIMainMenuOption>();
		base.gameObject.AddComponent<GUIMainMenuAquarium>();
		base.gameObject.AddComponent<GUIAchievementReward>();
		if (MainMenuManager.initMenuLevel == enMAINMENU_LEVEL.MULTI)
		{
			StageCustumMainMenuTitle.shared.SkipTitleUpDown();
			GUIMainMenuTitleBtns.shared.Hide();
			GUIMainMenuUserInfo.shared.Hide();
			MainMenuManager.shared.FocusToMulti(true);
		}
		else if (MainMenuManager.initMenuLevel == enMAINMENU_LEVEL.SINGLE)
		{
			StageCustumMainMenuTitle.shared.SkipTitleUpDown();
			GUIMainMenuTitleBtns.shared.Hide();
			GUIMainMenuUserInfo.shared.Hide();
			MainMenuManager.shared.FocusToSingle(true);
		}
		else if (MainMenuManager.initMenuLevel == enMAINMENU_LEVEL.OPTION)
		{
			StageCustumMainMenuTitle.shared.SkipTitleUpDown();
			GUIMainMenuTitleBtns.shared.Hide();
			GUIMainMenuUserInfo.shared.Hide();
			MainMenuManager.shared.FocusToOption(true);
		}
		else if (!StageCustumMainMenuTitle.bFirstEnterMainTitle)
		{
			StageCustumMainMenuTitle.shared.SkipTitleUpDown();
		}
		MainMenuManager.initMenuLevel = enMAINMENU_LEVEL.TITLE;
	}

	protected override void OnDestroy()
	{
		// Cleanup is skipped while the application quits.
		if (!BF2Global.bOnApplicationQuit)
		{
			base.OnDestroy();
			shared = null;
		}
	}
}
