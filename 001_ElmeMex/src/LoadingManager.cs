/*
 * Drives the loading screen shown between scenes. Awake resets shared systems (transitions, asset
 * bundles, sound, and fonts and strings when the language changed). It then mutes audio, blocks
 * input, draws a background and tip, starts unloading unused assets and may send a server request
 * first. FixedUpdate waits for that unload, and for a lobby reply in direct-to-multiplay mode,
 * then loads the next scene additively and counts down a short delay. Once loading is over it
 * starts colour transitions on the tip and the previous root. The end callback restores sound,
 * input and display and destroys this object.
 */
using UnityEngine;
using System;
using ElmeMex.Game.BigFish2;
using ElmeMex.Game.BigFish2.UGUI;

public class LoadingManager : BFPacketHandler
{
	/* static instance */ 
	public static LoadingManager shared = null; 
	/// <summary>
	/// Handle of the asset unload started in Awake; FixedUpdate_Others waits on its isDone before
	/// loading the next scene.
	/// </summary>
	AsyncOperation asyncOp;


	bool			bNeedCheckSyncToServerProcessDone = false;


	/// <summary>
	/// Static flags that callers set before this scene starts; OnDestroy resets both, so each
	/// applies to one load only.
	/// </summary>
	public static bool		bGoDirectToMulti = false;
	public static bool		bTimeMachine = false;

	/*************************************************************************************************/
	// Unity 기본 레퍼런스 및 Awake
	/*************************************************************************************************/
	#region unity

	protected override void Awake()
	{
		base.Awake();

		/* static instance */ 
		shared = this;
		BF2Screen.AutoRotateOn();

		PlayObjectTransitionManager.shared.ClearAll();
		SEWebStreaming.shared.UnLoadAssetbundlesAll();
		
		SESoundManager.shared.AllStop();

		#region [ 언어 변경 된 경우 ]
		// On a language change the fonts are removed before the string table is reloaded in the
		// new language, and only then built again.
		if (BF2TableElementString.CurrentLanguage!=SettingInfo.shared.nLanguage)
		{
			/* 글꼴 제거(리소스로 변경) */
			SETextMesh.RemoveFonts();
			/* 언어 변경 */
			BF2TableElementString.CurrentLanguage = SettingInfo.shared.nLanguage;
			BF2Table.shared.Load();

			/* 글꼴 설정 */
			SETextMesh.InitFonts();

			if (GUIFacebookWeb.shared != null)
				GUIFacebookWeb.shared.lastCntInviteFriend = -1;
		}
		#endregion

		#region [ UserPlayData 이면 UserPlayData Instance 생성한다 ]
		// A fresh UserPlayData instance replaces any existing one and the flag is cleared, so this
		// happens once per request.
		if(BF2SceneLevel.shared.bUserPlayData)
		{
			GameObject.DestroyImmediate(GameObject.Find("UserPlayData"));
			GameObject.Instantiate(BF2Global.shared.prefab_UserPlayData).name = "UserPlayData";
			
			// reset UserPlayData Scene Flag.
			BF2SceneLevel.shared.bUserPlayData = false;
		}
		#endregion

		// 리소스 자동 해제 : asyncOp
		// URL 로딩한 문서 모두 해제.. NextScene 의 SE_GUIPanelMainMulti.<> or GUIModePick 에서 URL Page Load 를 하기 때문에,
		// 기존 URL 로딩 문서들은 해제해도 상관 없다.
		asyncOp = BF2SceneLevel.shared.UnLoadUnUsedAssets("LoadingManager - Awake");

		// 사운드 OFF
		AudioListener.volume = 0.0f;

		// 입력 불가
		InputControl.shared.InputDisable();
		
		// Aquarium Next Scene 이 아닐 경우 방문모드 변수 false
		if(BF2SceneLevel.shared.NextScene != SCENE_LEVEL_NAME.AQUARIUM)
			UserAquariumInfo.SetbVisitMode(false);

		// Back Ground Color
		Camera.main.backgroundColor = new Color(0.1f, 0.1f, 0.1f, 0.0f);

		// 로딩 씬 그리기
		SetupLoadingScene();

		// 경우에 따라서, Junk 던져 놓고 시작한다.
		if(BF2SceneLevel.shared.NextScene == SCENE_LEVEL_NAME.MAIN_TITLE && bGoDirectToMulti)
		{
			// Direct-to-multiplay joins the lobby first, so its reply can redirect the next scene
			// to the world map before that scene loads.
			RequestIfLogin(requestSend_JoinLobby);
		}
		else if(AccountInfo.shared.AccountType != enACCOUNT_TYPE.NONE && BF2SceneLevel.shared.NextScene != SCENE_LEVEL_NAME.CHARACTER_SELECT)
		{
			// A visit to the own aquarium fetches the gift box first; every other case with an
			// account type, except character select, just runs the login check.
			if(BF2SceneLevel.shared.NextScene == SCENE_LEVEL_NAME.AQUARIUM && UserAquariumInfo.GetbVisitMode() == false)
				RequestIfLogin(requestSend_GetCaughtFishGiftBox);
			else
				GUIGlobalLoginCheck.LoginCheck(SyncToServerResult, true);
		}
		
		// MultiplayData(plate count,...) 
		MultiplayData.shared.SetBlockingRequestMatching(false);
	}

	/// <summary>
	/// Receives the connection state: when connected it sends the request and returns true,
	/// otherwise it falls back to the login check and returns false.
	/// </summary>
	bool requestSend_JoinLobby(bool bConnect)
	{
		if(bConnect)
		{
			BFProxyServer.shared.Server.JoinLobby();
			return true;
		}

		GUIGlobalLoginCheck.LoginCheck(SyncToServerResult, true);
		return false;
	}
	bool requestSend_GetCaughtFishGiftBox(bool bConnect)
	{
		if(bConnect)
		{
			BFProxyServer.shared.Server.GetCFGiftBox();
			return true;
		}

		GUIGlobalLoginCheck.LoginCheck(SyncToServerResult, true);
		return false;
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);

		switch(code)
		{
		case NOTIFY_EVENT_CODE.JOIN_LOBBY:			// 3.1 JOIN_LOBBY
			{
				// Replies that arrive while no request is pending are ignored.
				if(bWaitingResponse==false)
					break;
				// Clearing this releases FixedUpdate_Others, which holds back the scene load while
				// a lobby reply is pending.
				bWaitingResponse = false;

				// On retCode 0 multiplay is switched on and the next scene becomes the world map;
				// the login check runs in either case.
				if(retCode==0)
				{
					MultiplayData.shared.MultiplayActive = true;

					BF2SceneLevel.shared.SetNextSceneByIntercept(SCENE_LEVEL_NAME.WORLD_MAP);
				}

				GUIGlobalLoginCheck.LoginCheck(SyncToServerResult, true);
			}
			break;
		// 캐치 아쿠아리움 기프트 박스 받기
		case NOTIFY_EVENT_CODE.GET_CFGIFT_BOX:
			{
				if(bWaitingResponse==false)
					break;
				bWaitingResponse = false;

				GUIGlobalLoginCheck.LoginCheck(SyncToServerResult, true);
			}
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			{
				// A disconnect only matters while a reply is awaited; then the login check runs in
				// place of that reply.
				if(bWaitingResponse)
					GUIGlobalLoginCheck.LoginCheck(SyncToServerResult, true);
				bWaitingResponse = false;
			}
			break;
		}
	}
	#endregion
	/*************************************************************************************************/


	/*************************************************************************************************/
	// 구현
	/*************************************************************************************************/
	#region Method
	bool bIntroTipFadeIn = false;
	SETextMesh_Play tip;
	public void PlayObjectTransitionEndDelegate_IntroTipFadeIn(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bIntroTipFadeIn = true;
	}

	void SetupFirstLoadingScene()
	{
		tip = SETextMesh_Play.CreateTextMeshPlay(
			PlayObjectRoot.shared, 402020010, BF2TableElementString.GetTable(402020010).GetRandomIndex());	// IDS_S402_E00010 : Big Fish TCG

		PlayObjectTransitionColor.CreateTransitionFadeIn(tip, 0.25f, PlayObjectTransitionEndDelegate_IntroTipFadeIn);

		tip.SetPosition(480, 320);
		tip.textMesh.SetAnchor(TextAnchor.MiddleCenter);
		tip.textMesh.SetAlignment(TextAlignment.Center);

		PlayObjectRoot.shared.enabled = true;
		PlayObjectRoot.shared.UpdateAnimationRecursively();
	}

	/// <summary>
	/// Picks a background clip from one animation file: clip 1 for the aquarium, clip 5 for the
	/// time machine, otherwise one of 0, 2, 3 or 4 at random.
	/// </summary>
	void SetupLoadingScene()
	{
		AnimationPlay	loadingAni = null;

		// Aquarium 일 경우 : 비어 있는 BG
		if(BF2SceneLevel.shared.NextScene == SCENE_LEVEL_NAME.AQUARIUM)
		{
			loadingAni = AnimationPlay.CreateAnimationPlay(
				PlayObjectRoot.shared, BF2FilePath.BUILTIN+"LOADING/UI_LOADING.ANI", 1);
		}
		// Time Machine 일 경우
		else if(bTimeMachine)
		{
			loadingAni = AnimationPlay.CreateAnimationPlay(
				PlayObjectRoot.shared, BF2FilePath.BUILTIN+"LOADING/UI_LOADING.ANI", 5);
		}
		// first,normal loading bg
		else
		{
			// Random.Range with ints excludes the upper bound, so n is 0 to 3; for example n = 1
			// picks clip 2, and n = 3 reaches the default case, clip 4.
			int n = UnityEngine.Random.Range(0, 4);
			switch (n)
			{
			case 0:
				loadingAni = AnimationPlay.CreateAnimationPlay(
				PlayObjectRoot.shared, BF2FilePath.BUILTIN+"LOADING/UI_LOADING.ANI", 0);
				break;
			case 1:
				loadingAni = AnimationPlay.CreateAnimationPlay(
				PlayObjectRoot.shared, BF2FilePath.BUILTIN+"LOADING/UI_LOADING.ANI", 2);
				break;
			case 2:
				loadingAni = AnimationPlay.CreateAnimationPlay(
				PlayObjectRoot.shared, BF2FilePath.BUILTIN+"LOADING/UI_LOADING.ANI", 3);
				break;
			default:
				loadingAni = AnimationPlay.CreateAnimationPlay(
				PlayObjectRoot.shared, BF2FilePath.BUILTIN+"LOADING/UI_LOADING.ANI", 4);
				break;
			}
		}

		// BG
		loadingAni.SetPosition(480, 320);

		// Tip
		tip = SETextMesh_Play.CreateTextMeshPlay(
			PlayObjectRoot.shared, 401020020, BF2TableElementString.GetTable(401020020).GetRandomIndex());	// IDS_N401_E00020 : 친구와 함께하면 혼자 할 때보다 게임이 더 재미있어요.
				
		if(bTimeMachine)
			tip.SetPosition(-4480, 440);
		else
			tip.SetPosition(480, 440);

		tip.textMesh.SetAnchor(TextAnchor.UpperCenter);
		tip.textMesh.SetAlignment(TextAlignment.Center);
		tip.textMesh.SetLineSpacing(1.3f);

		// display
		PlayObjectRoot.shared.enabled = true;
		PlayObjectRoot.shared.UpdateAnimationRecursively();
	}

	void NextSceneLoading()
	{
		// An additive load keeps this loading scene's objects alive while the next scene streams
		// in at low priority; CurrentScene is updated at once, before the load completes.
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		Application.LoadLevelAdditiveAsync(BF2SceneLevel.shared.NextScene);
		BF2SceneLevel.shared.CurrentScene = BF2SceneLevel.shared.NextScene;
		bNextSceneLoading = true;
		bLoading = true;
	}
	#endregion

	/*************************************************************************************************/
	// 구현 콜백
	/*************************************************************************************************/
	#region Callback
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs when the previous root's transition ends; the UI camera, volume and sound fade-in
		// come back here because Awake muted them.
		if (SEUIManager.shared != null)
			SEUIManager.shared.uiCameras[0].camera.enabled = true;
		
		AudioListener.volume = 1.0f;
		
		SESoundManager.shared.SetFadeIn(0.5f);
		
		// DestroyAllObject는 true 상태에서 Object들이 살아있어야 함으로, Prev 개체 삭제 전에 Enable 설정 shared PlayObjectRoot.
		PlayObjectRoot.prevShared.GetPlayObjectManager().DestroyAllObject(true);
		// Clearing prevShared also stops FixedUpdate from starting the closing transitions again.
		PlayObjectRoot.prevShared = null;

		PlayObjectRoot.shared.enabled = true;

		if (PlayObjectRootGUI.shared != null)
			PlayObjectRootGUI.shared.enabled = true;

		if (BGMScript.shared != null)
		{
			// The BGM restarts from volume 0 so its fade-in begins silent.
			BGMScript.shared.audio.volume = 0.0f;
			BGMScript.shared.audio.Play();
			BGMScript.shared.SetFadeIn(0.5f);
		}
		
		if (bTimeMachine == false)
			SEEntireFade.Shared().FadeIn(0.5f, null, new Color(0.1f, 0.1f, 0.1f, 0.0f));
		
		// Re-enables the input that Awake disabled.
		InputControl.shared.InputEnable();
		
		// Destroy is deferred to the end of the frame, so the unload request below still runs.
		GameObject.Destroy(this.gameObject);
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets("LoadingManager - End");
	}

	/*
	 * Update() 는 Scene Update Order 에 영향을 받는다, 그런데 여기는 Scene 없는 상태에서 그림 * 
	 * 그래서 FixedUpdate() 에서 Update 처럼 작동하게 만듬 *
	 */ 
	void FixedUpdate_PrevIntro()
	{
		if(bNeedCheckUnloadUnUsedAssetDone)
		{
			// 앱 메모리 내린 후, 다시 오면 asyncOp.isDone 이 이미 true 로 되어 버린다.
			if(asyncOp.isDone)
			{
				bNeedCheckUnloadUnUsedAssetDone = false;
			}
		}
		else if(bIntroTipFadeIn && bNextSceneLoading == false)
		{
			NextSceneLoading();
		}
		else if(bNextSceneLoading)
		{
			fDelayTime -= Time.deltaTime;
		}
	}


	/// <summary>
	/// Steps in order: while the unload is pending nothing happens. Once asyncOp is done, the next
	/// scene load starts, held back in direct-to-multiplay mode until the lobby reply clears
	/// bWaitingResponse. After that fDelayTime counts down on each fixed step.
	/// </summary>
	void FixedUpdate_Others()
	{
		if(bNeedCheckSyncToServerProcessDone)
		{
		}
		else if(bNeedCheckUnloadUnUsedAssetDone)
		{
			if(asyncOp != null && asyncOp.isDone)
			{
				bool			bContinue = true;
				// multi music room
				if(BF2SceneLevel.shared.NextScene == SCENE_LEVEL_NAME.MAIN_TITLE && bGoDirectToMulti)
					bContinue = ! bWaitingResponse;
				if( bContinue )
				{
					NextSceneLoading();	

					bNeedCheckUnloadUnUsedAssetDone = false;	
				}
			}
		}
		else
		{
			fDelayTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Starts at 0.1 s and drops by the fixed step once the load has begun; the closing transitions
	/// wait until it reaches 0.
	/// </summary>
	float fDelayTime = 0.1f;
	
	bool bNextSceneLoading = false;
	bool bLoading = false;
	/// <summary>
	/// True from the start, because the first phase is waiting for the unload begun in Awake.
	/// </summary>
	bool bNeedCheckUnloadUnUsedAssetDone = true;

	void FixedUpdate()
	{
		FixedUpdate_Others();

		// Closing transitions start only when no level is loading, the delay has run out, and a
		// previous root exists that is not already in a transition; that last check stops a new
		// pair being made every step.
		if (Application.isLoadingLevel == false && fDelayTime <= 0 && PlayObjectRoot.prevShared != null &&
			!PlayObjectTransitionManager.shared.IsContain(PlayObjectRoot.prevShared))
		{
			// The tip goes to a transparent colour and prevShared to opaque black over 1 s; only
			// the second transition calls back.
			PlayObjectTransitionColor.CreateTransition(tip, new Color(0, 0, 0, 0), 1.0f, 0, null);
			
			PlayObjectTransitionColor.CreateTransition(PlayObjectRoot.prevShared, new Color(0, 0, 0, 1), 1.0f, 0, PlayObjectTransitionEndDelegate);
		}
	}
	#endregion

	/*************************************************************************************************/
	// 네트워크, 서버 통신
	/*************************************************************************************************/
	#region Server Packet Process
	void SyncToServerResult(bool bResult)
	{
		// Marks the sync step done; the login result itself is not used.
		bNeedCheckSyncToServerProcessDone = false;
	}

	#endregion

	/*************************************************************************************************/
	// Unity Destroy and OnApplicationQuit
	/*************************************************************************************************/
	#region unity destroy
	protected override void OnDestroy()
	{
		// Note!! : OnApplicationQuit()가 호출되서 들어 왔을 때,
		// 앞에서 ElmeMexGameWorks.GameHandler 가 종료가 되었는데, base.OnDestroy() method 다음에 서버 종료 코드를 보내고 있다. 
		// LoginManager.IsPlaying 이 false 으로 되어 있어 서버 종료 코드가 안 날라 갔다.

		if(BF2Global.bOnApplicationQuit)
			return;
		base.OnDestroy();

		/* static instance */ 
		shared = null; 

		// Both static flags are reset here, so the next loading screen starts without
		// direct-to-multiplay or time-machine mode.
		bGoDirectToMulti = false;
		bTimeMachine = false;
	}
	#endregion


} // end of class LoadingManager
