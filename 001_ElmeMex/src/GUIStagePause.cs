/*
 * Runs the in-stage pause menu. Show() slides the menu entries in, dims the play root, pauses the
 * stage and registers touch and back handlers at priority 215. Hide() slides the entries out and
 * fades the root back to white. The fade's end callback then unpauses the stage, unregisters the
 * handlers and disables the component. A touch on an entry goes through SelectMenu, which may ask
 * for confirmation first, and then DoMenuFunction opens the shop or loads another scene. The
 * static selectedMenu carries the chosen entry across the dialog callbacks.
 */
using UnityEngine;

public class GUIStagePause : MonoBehaviour
{
	PlayObjectPanel	panel;
	SETextMesh_Play textShop;
	SETextMesh_Play textAquarium;
	SETextMesh_Play textOption;
	SETextMesh_Play textExit;
	SETextMesh_Play textReturn;
	SETextMesh_Play textTutorialContinue;
	SETextMesh_Play textTutorialExit;
	
	public static enSTAGE_PAUSE_MENU	selectedMenu;
	public static bool	bExitFromMinigame;
	
	/// <summary>
	/// With -200 on the left and 1160 on the right, the center 480 is their midpoint, so entries
	/// from either side travel 680 units.
	/// </summary>
	float fLeftSide = -200f;
	float fCenter = 480f;
	float fRightSide = 1160f;
	
	#region Delegate	
	// Delegate Method ====================================================================================
	bool Confirm()
	{
		DoMenuFunction(selectedMenu);
		return true;		
	}
	
	bool Cancel()
	{
		selectedMenu = enSTAGE_PAUSE_MENU.NONE;	
		return true;		
	}	
	
	void SelectMenu(enSTAGE_PAUSE_MENU menu)
	{
		selectedMenu = menu;
		
		if(selectedMenu == enSTAGE_PAUSE_MENU.SHOP)
		{
			DoMenuFunction(menu);
			
			return;
		}
		
		if( StageManager.shared.tableStage.UIID == 301010090 || StageManager.shared.tableStage.UIID == 301010091 )
		{	// 특별 이벤트 스테이지
			GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(Confirm, Cancel);
			
			dialog.Show(409070070);
			dialog.panel.bApplyParentColor = false;
		}
		else if(StageManager.shared.bMinigame)
		{
			GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(Confirm, Cancel);
			
			dialog.Show(401070010);
			dialog.panel.bApplyParentColor = false;
		}
		else
			DoMenuFunction(menu);
	}
	
	void DoMenuFunction(enSTAGE_PAUSE_MENU menu)
	{
		if( StageManager.shared.tableStage.UIID == 301010090 || StageManager.shared.tableStage.UIID == 301010091 )
		{	// 특별 이벤트 스테이지
			selectedMenu = enSTAGE_PAUSE_MENU.NONE;
		}
		
		// Records whether the stage was a minigame at the moment an entry was acted on, before any
		// scene load starts.
		bExitFromMinigame = StageManager.shared.bMinigame;
		
		switch(menu)
		{
		case enSTAGE_PAUSE_MENU.SHOP:
			{
				MainShopCategoryUI shopUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, SHOP_TAB_INDEX.ITEM, SHOP_TAB_INDEX.MAP, SHOP_TAB_INDEX.MEMBERS, SHOP_TAB_INDEX.BANK);
				shopUI.CategoryIndex = SHOP_TAB_INDEX.ITEM;
			}
			break;
		case enSTAGE_PAUSE_MENU.AQUARIUM:
			{
				BF2SceneLevel.shared.SetCurrentTargetScene();
				
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.AQUARIUM);								
			}
			break;
		case enSTAGE_PAUSE_MENU.EXIT:
			{                
				if(StageManager.bTournamentMode)
				{
					// 친선대회 포기 확인창
					GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(exitBtn, null);
                    dialog.panel.bApplyParentColor = false;

					dialog.Show(402070060);
				}
				else
				{
					BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
				}
		   }
            break;
		case enSTAGE_PAUSE_MENU.OPTION:
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.SETTING);
			break;
		}
	}
	
	bool exitBtn()
	{
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
		return true;
	}
	
	bool BackPressed()
	{
		if(bHide)
			return false;
		
		BF2Sound.PlayButtonPush();
		
		Hide();
	
		return true;
	}
	#endregion	// Delegate	
	
	public bool GetbShow()
	{
		bool b = true;
		return !bHide && enabled == b;
	}
	
	#region 기본
	// 기본 M ============================================================================================	
	public static GUIStagePause		shared = null;
	void Awake()
	{
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared);
		panel.gameObject.SetActive(false);
		
		textShop = SETextMesh_Play.CreateTextMeshPlay(panel, 401040090u);
		textShop.SetCenterAlignment();
		// Every entry starts at x = -9999 and is moved to a side only when a list slides in; the y
		// values set the row of each entry.
		textShop.SetPosition(-9999, 150);

		textAquarium = SETextMesh_Play.CreateTextMeshPlay(panel, 401040095u);
		textAquarium.SetCenterAlignment();
		textAquarium.SetPosition(-9999, 220);
		
		textOption = SETextMesh_Play.CreateTextMeshPlay(panel, 401040100u);
		textOption.SetCenterAlignment();
		textOption.SetPosition(-9999, 290);
		
		textExit = SETextMesh_Play.CreateTextMeshPlay(panel, 401040110u);
		textExit.SetCenterAlignment();
		textExit.SetPosition(-9999, 360);
		
		textReturn = SETextMesh_Play.CreateTextMeshPlay(panel, 401040120u);
		textReturn.SetCenterAlignment();
		textReturn.SetPosition(-9999, 430);

		// 튜토리얼 모드에서 튜토리얼 종료 / 이어하기
		textTutorialContinue = SETextMesh_Play.CreateTextMeshPlay(panel, 401040122u);
		textTutorialContinue.SetCenterAlignment();
		textTutorialContinue.SetPosition(-9999, 290);
		
		textTutorialExit = SETextMesh_Play.CreateTextMeshPlay(panel, 401040121u);
		textTutorialExit.SetCenterAlignment();
		textTutorialExit.SetPosition(-9999, 360);
				
		selectedMenu = enSTAGE_PAUSE_MENU.NONE;
		
		// Starts hidden and disabled, so FixedUpdate drives no animation until Show.
		bHide = true;
		enabled = false;		
	}
	
	bool bHide = true;
	public void SetPauseEnviroment()
	{
		StageVibrate.shared.VibrateCancel();
		
		BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
		
		GUIInventory.DestroyInventory();
		
		SESoundManager.shared.AllStop();
		
		if(GUIFloatCamera.shared != null)
			GUIFloatCamera.shared.aniFloat.bSoundDisable = true;
	}
	
	public void UnSetPauseEnviroment()
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
	}
	
	public void Show()
	{
		// A second Show while visible is ignored, so handlers are not registered twice.
		if(bHide == false)
			return;
		
		bHide = false;
		enabled = true;
		
		GUIStageSystemBtn.shared.Hide();
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 215);		
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 215);
		
		panel.gameObject.SetActive(true);
		panel.bApplyParentColor = false;
		
		PlayObjectTransitionColor.CreateTransition(PlayObjectRoot.shared, new Color(0.5f, 0.5f, 0.5f, 1f), 1);
		
		// 튜토리얼 모드에서 튜토리얼 종료 / 이어하기
		if( StageManager.shared.bTutorialMode )
			ListUp_TutorialPlay();
		else
			ListUp_StagePlay();
		
		// Applies the new start positions at once, before the next FixedUpdate.
		panel.UpdateAnimationRecursively();
		
		SetPauseEnviroment();
		
		// Played after SetPauseEnviroment, so that method's AllStop does not cut it off.
		SESoundManager.shared.PlayClip(enSoundType.GUI, 34);	// 올릴때(GUI_pop_up)
	}
	
	void ListUp_TutorialPlay()
	{
		// Each entry jumps to a side and then moves to x 480 at its own y; e.g. textShop goes from
		// (-200, 150) to (480, 150).
		textTutorialContinue.SetPosition(fLeftSide, textTutorialContinue.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textTutorialContinue, new Vector2(fCenter, textTutorialContinue.GetPosition().y), 0.5f, 1000);
		
		textTutorialExit.SetPosition(fRightSide, textTutorialExit.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textTutorialExit, new Vector2(fCenter, textTutorialExit.GetPosition().y), 0.5f, 1000);		
	}
	
	void ListUp_StagePlay()
	{
		textShop.SetPosition(fLeftSide, textShop.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textShop, new Vector2(fCenter, textShop.GetPosition().y), 0.5f, 1000);
		
		textAquarium.SetPosition(fRightSide, textAquarium.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textAquarium, new Vector2(fCenter, textAquarium.GetPosition().y), 0.5f, 1000);
		
		textOption.SetPosition(fLeftSide, textOption.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textOption, new Vector2(fCenter, textOption.GetPosition().y), 0.5f, 1000);
		
		textExit.SetPosition(fRightSide, textExit.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textExit, new Vector2(fCenter, textExit.GetPosition().y), 0.5f, 1000);
		
		textReturn.SetPosition(fLeftSide, textReturn.GetPosition().y);
		PlayObjectTransitionPosition.CreateTransition(textReturn, new Vector2(fCenter, textReturn.GetPosition().y), 0.5f, 1000);
	}
	
	public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		UnSetPauseEnviroment();
		
		GUIStageSystemBtn.shared.Show();
		
		InputControl.shared.DEL_DelegateMethod(215);
		InputControl.shared.DEL_DelegateMethod_BackPressed(215);
		
		panel.gameObject.SetActive(false);
		enabled = false;
    }
	
	public void Hide()
	{
		// Set before the transitions start, so touches and back presses are ignored while the menu
		// slides out.
		bHide = true;
		
		if(GUIFloatCamera.shared != null)
			GUIFloatCamera.shared.aniFloat.bSoundDisable = false;
		
		PlayObjectTransitionColor.CreateTransition(PlayObjectRoot.shared, Color.white, 1, 0, PlayObjectTransitionEndDelegate_Hide);
		
		// 튜토리얼 모드에서 튜토리얼 종료 / 이어하기
		if( StageManager.shared.bTutorialMode )
			ListOut_TutorialPlay();
		else
			ListOut_StagePlay();
	}
	
	void ListOut_TutorialPlay()
	{
		// Each entry goes back to the side it came from in the matching ListUp method.
		PlayObjectTransitionPosition.CreateTransition(textTutorialContinue, new Vector2(fLeftSide, textTutorialContinue.GetPosition().y), 0.5f, 1000);
		PlayObjectTransitionPosition.CreateTransition(textTutorialExit, new Vector2(fRightSide, textTutorialExit.GetPosition().y), 0.5f, 1000);
	}
	
	void ListOut_StagePlay()
	{
		PlayObjectTransitionPosition.CreateTransition(textShop, new Vector2(fLeftSide, textShop.GetPosition().y), 0.5f, 1000);
		PlayObjectTransitionPosition.CreateTransition(textAquarium, new Vector2(fRightSide, textAquarium.GetPosition().y), 0.5f, 1000);
		
		PlayObjectTransitionPosition.CreateTransition(textOption, new Vector2(fLeftSide, textOption.GetPosition().y), 0.5f, 1000);
		PlayObjectTransitionPosition.CreateTransition(textExit, new Vector2(fRightSide, textExit.GetPosition().y), 0.5f, 1000);
		
		PlayObjectTransitionPosition.CreateTransition(textReturn, new Vector2(fLeftSide, textReturn.GetPosition().y), 0.5f, 1000);
	}
	// Update RenderUI Processing =============================================	
	void FixedUpdate()
	{
		// Advances every transition under the play root, and runs only while the component is
		// enabled.
		PlayObjectRoot.shared.UpdateAnimationRecursively();
	}
	
	void OnDestroy()
	{
		// On application quit, shared is left set and the priority-215 handlers are not removed.
		if(BF2Global.bOnApplicationQuit == true)
			return;
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(215);		
		InputControl.shared.DEL_DelegateMethod_BackPressed(215);
	}	
	#endregion										
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Touches are reported handled even when hidden. Hit tests run in order, so the stage
		// entries are checked before the tutorial entries that share their rows.
		if(bHide)
			return true;
		
		if(textShop.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			
			SelectMenu(enSTAGE_PAUSE_MENU.SHOP);
		}
		else
		if(textAquarium.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			
			SelectMenu(enSTAGE_PAUSE_MENU.AQUARIUM);
		}
		else if(textOption.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			
			SelectMenu(enSTAGE_PAUSE_MENU.OPTION);
		}
		else if(textExit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			
			SelectMenu(enSTAGE_PAUSE_MENU.EXIT);
		}
		else if(textReturn.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BackPressed();
		}
		// 튜토리얼 모드에서 튜토리얼 종료 / 이어하기
		else if(textTutorialContinue.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BackPressed();
		}
		else if(textTutorialExit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
		{
			BF2Sound.PlayButtonPush();
			
			// The tutorial may be left without asking only if its achievement is complete:
			// 701010020 in simulation play mode, otherwise 701010010.
			bool bExitTutorial = false;
			
			// 시뮬레이션 튜토리얼 완료했을 때
			if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
			{
				if(UserAchievement.shared.GetAchievementState(701010020) == enACHIEVEMENT_STATE.COMPLETE)
					bExitTutorial = true;
			}
			else if(UserAchievement.shared.GetAchievementState(701010010) == enACHIEVEMENT_STATE.COMPLETE)
				bExitTutorial = true;
			
			if(bExitTutorial == false)
			{
				// Yes leaves the tutorial through TutorialCancel, and no closes the menu through
				// TutorialContinue.
				GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(TutorialCancel, TutorialContinue);
				
				dialog.Show(401070420);
				dialog.panel.bApplyParentColor = false;
			}
			else
				TutorialCancel();
		}
		
		return true;
	}
	
	bool TutorialCancel()
	{
		// 진행중인 게임 지우기
		UserStagePlayingData.shared.Init(StageManager.shared.tableStage.UIID, StageManager.bTournamentMode, false, false);
		UserStagePlayingData.shared.SaveToLocal();
		
		if(StageManager.bReTutorial)
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.TUTORIAL);
		else																							// 튜토리얼에서 왔어? => 첫번째 스테이지 씬 로딩
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, true);
		
		return true;
	}
	
	bool TutorialContinue()
	{
		Hide();
		
		return true;
	}	
}
