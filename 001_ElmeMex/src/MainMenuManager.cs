using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
	public static MainMenuManager shared = null;

	public static enMAINMENU_LEVEL initMenuLevel;
	
	public enMAINMENU_LEVEL mainMenuPrevLevel;
	public enMAINMENU_LEVEL mainMenuLevel;
	public enMAINMENU_LEVEL mainMenuNextLevel;
	
	public static bool bCreateShortCut = false;

	// Awake
	void Awake()
	{
		shared = this;
		
		Resources.UnloadUnusedAssets();
		
		BF2Stage bf2Stage = null;
		// 유료버전 Check
		if( BF2Global.shared.isPaidVersion() || UserProfileInfo.shared.IsPaid == true )
		{
			bf2Stage = BF2Stage.SetInitStage( "Maps/MAIN_TITLE.BFS" );
		}
		else
		{
			bf2Stage = BF2Stage.SetInitStage( "Maps/MAIN_TITLE_FREE.BFS" );
		}
		
		BF2Stage.shared.GetCurrentMap().stageTransform.focusEndDelegate += FocusEndDelegate;
		
		// 멀티플레이 Active 해제
		MultiplayData.shared.MultiplayActive = false;
		
		// 쇼트컷을 생성한다.
		if( BF2AndroidSupport.shared.bFirstExecute || BF2AndroidSupport.shared.bNewVersion )
		{
		#if UNITY_ANDROID
			if( bCreateShortCut == false )
			{
				using( AndroidJavaClass casUCP = new AndroidJavaClass("com.elmemex.support.UnitySupportPlugin") )
				{
					if(null == casUCP)
					{
						Debug.Log("com.elmemex.support.UnitySupportPlugin is null");
					}
					else
					{
						Debug.Log("try get com.elmemex.support.UnitySupportPlugin");
						casUCP.CallStatic<AndroidJavaObject>("instance").Call("CreateShortCut");
					}
				}
				
				bCreateShortCut = true;
			}
		#endif
		}
		
		// 로컬에 저장
		BF2AndroidSupport.shared.SaveToLocal();
	}
	
	// FocusEndDelegate
	public void FocusEndDelegate( PlayObjectBase playObjectBase )
	{
		mainMenuLevel = mainMenuNextLevel;
		
		// 단일
		if( mainMenuLevel == enMAINMENU_LEVEL.SINGLE )
		{
			GUIMainMenuSingleInfos.shared.Show();
			GUIMainMenuSingleBtns.shared.Show();
		}
		
		// Title
		else if( mainMenuLevel == enMAINMENU_LEVEL.TITLE )
		{
			GUIMainMenuTitleBtns.shared.Show();
			GUIMainMenuUserInfo.shared.Show();
			StageCustumMainMenuTitle.shared.Show();
		}
		
		// 멀티
		else if( mainMenuLevel == enMAINMENU_LEVEL.MULTI )
		{
			GUIMainMenuMultiBtns.shared.Show();
			GUIMainMenuMultiInfos.shared.Show();
		}
		
		// 옵션
		else if( mainMenuLevel == enMAINMENU_LEVEL.OPTION )
		{
			GUIMainMenuOption.shared.Show();
		}
		
		// Aqua
		else if( mainMenuLevel == enMAINMENU_LEVEL.AQUA )
		{
			// 30퍼센트 확률로 이번 주의 어항을 순방한다.
			int nRandom = Random.Range( 0, 100 );
			if( nRandom < 30 && UserMessengerCommunity.shared.listAquariumOfTheWeekData.Count > 0 )
			{
				// 이번 주의 어항 리스트에서 하나를 뽑는다.
				int nRandomAquariumOfTheWeek = Random.Range(
					0, UserMessengerCommunity.shared.listAquariumOfTheWeekData.Count );
				
				// 뽑힌 것이 자신이면 자신의 어항으로
				if( UserProfileInfo.shared.GetUserName() ==
					UserMessengerCommunity.shared.listAquariumOfTheWeekData[ nRandomAquariumOfTheWeek ].name )
				{
					BF2SceneLevel.shared.SetCurrentTargetScene();
					BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.AQUARIUM );
				}
				else
				{
					AquariumOtherEnter.Enter(
						UserMessengerCommunity.shared.listAquariumOfTheWeekData[ nRandomAquariumOfTheWeek ].name
						);
				}
			}
			// 그렇지 않으면 자신의 어항으로
			else
			{
				BF2SceneLevel.shared.SetCurrentTargetScene();
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.AQUARIUM );
			}
		}
	}
	
	// FocusToAquarium
	public void FocusToAquarium()
	{
		SERect rect = new SERect( 0, 800, 960, 1440 );
		
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0.6f );
		GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0.2f );
		
		mainMenuPrevLevel = mainMenuLevel;
		mainMenuLevel = enMAINMENU_LEVEL.SWITCH;
		mainMenuNextLevel = enMAINMENU_LEVEL.AQUA;
		
		HidePrevMenu();
	}
	
	// FixedUpdate
	void FixedUpdate()
	{
		// 피쉬라이프 시작 알림
		if( SENotificationManager.shared.bFishLifeEventOn == true )
		{
			if( StageCustumMainMenuTitle.shared.bTitleAniEnd == true &&
				mainMenuLevel == enMAINMENU_LEVEL.TITLE &&
				GUIGlobalDialog.bIsShowingDialog() == false &&
				GUIGlobalWaitingServerResponse.Shared().IsWaiting() == false &&
				SEEntireFade.Shared().gameObject.activeSelf == false )
			{
				SENotificationManager.shared.bFishLifeEventOn = false;
				string strEventMessage = BF2Table.shared.GetElement_STRING( 404020040 ).GetRandomString();
				GUIGlobalDialog.Create_Confirm( null ).Show( 404020040, strEventMessage );
			}
		}
		// 멀티플레이 매칭은 성공했나?
		// 원래는 GUIMultiplayOngoing 에서 처리하는대 메인메뉴에서 해야한다.
		else
		{
			MultiplayData.shared.CheckRequestMatchingAndShow();
		}
		
		// 다른 메인메뉴에서 옵션으로 올 경우 Title.ani에서 들리는 소리 중지
		if( mainMenuLevel == enMAINMENU_LEVEL.OPTION )
		{
			AnimationPlay aniPlay = BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.FindAniPlayByContatins("TITLE.ANI");
			if( aniPlay != null )
			{
				aniPlay.SetSoundDisableRecursively( true );
				AnimationPlay aniPlay2 = BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.FindAniPlayByContatins("AL");
				if( aniPlay2 != null )
				{
					aniPlay2.parentPlayObject.SetSoundDisableRecursively( false );
				}
			}
		}
		else
		{
			AnimationPlay aniPlay = BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.FindAniPlayByContatins("TITLE.ANI");
			if( aniPlay != null )
			{
				aniPlay.SetSoundDisableRecursively( false );
			}
		}
	}
	
	// FocusToOption
	public void FocusToOption( bool bImmediate )
	{
		SERect rect = new SERect( 0, -799, 960, -159 );
		
		if( bImmediate == true )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0 );
			GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0 );
		}
		else
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0.6f );
			GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0.2f );
		}
		
		mainMenuPrevLevel = mainMenuLevel;
		mainMenuLevel = enMAINMENU_LEVEL.SWITCH;
		mainMenuNextLevel = enMAINMENU_LEVEL.OPTION;
		
		HidePrevMenu();
	}
	
	// FocusToTitle
	public void FocusToTitle()
	{
		// 같은 메뉴면 패스한다.
		if( mainMenuLevel == enMAINMENU_LEVEL.SWITCH  )
		{
			return;
		}
		
		// 타이틀
		SERect rect = new SERect( 0, 0, 960, 640 );
		
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0.2f );
		GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0.2f );
		
		mainMenuPrevLevel = mainMenuLevel;
		mainMenuLevel = enMAINMENU_LEVEL.SWITCH;
		mainMenuNextLevel = enMAINMENU_LEVEL.TITLE;
		
		HidePrevMenu();
	}
	
	// FocusToSingle
	public void FocusToSingle( bool bImmediate )
	{
		// 같은 메뉴면 패스한다.
		if( mainMenuLevel == enMAINMENU_LEVEL.SWITCH )
		{
			return;
		}
		
		SERect rect = new SERect( -480, 0, 480, 640 );
		
		if( bImmediate == true )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0 );
			GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0 );
		}
		else
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0.2f );
			GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0.2f );
		}
		
		mainMenuPrevLevel = mainMenuLevel;
		mainMenuLevel = enMAINMENU_LEVEL.SWITCH;
		mainMenuNextLevel = enMAINMENU_LEVEL.SINGLE;
		
		HidePrevMenu();
	}
	
	// FocusToMulti
	public void FocusToMulti( bool bImmediate )
	{
		//멀티
		// 같은 메뉴면 패스한다.
		if( mainMenuLevel == enMAINMENU_LEVEL.SWITCH )
		{
			return;
		}
		
		SERect rect = new SERect( 480, 0, 1440, 640 );
		if( bImmediate == true )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0 );
			GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0 );
		}
		else
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect( rect, -1000, 0.2f );
			GUIMainMenuCustum.shared.FocusRect( rect, -1000, 0.2f );
		}
		
		mainMenuPrevLevel = mainMenuLevel;
		mainMenuLevel = enMAINMENU_LEVEL.SWITCH;
		mainMenuNextLevel = enMAINMENU_LEVEL.MULTI;
		
		HidePrevMenu();
	}
	
	// HidePrevMenu
	void HidePrevMenu()
	{
		if( mainMenuPrevLevel == enMAINMENU_LEVEL.SINGLE )
		{
		}
		else if( mainMenuPrevLevel == enMAINMENU_LEVEL.TITLE )
		{
			StageCustumMainMenuTitle.shared.Hide();
			GUIMainMenuUserInfo.shared.Hide();
		}
		else if( mainMenuPrevLevel == enMAINMENU_LEVEL.MULTI )
		{
		}
	}
	
	// OnDestroy
	void OnDestroy(){
		shared = null;
	}
}
