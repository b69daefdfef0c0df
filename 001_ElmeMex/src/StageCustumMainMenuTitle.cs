/*
 * Runs the title screen. Awake blocks matchmaking requests, swaps the background animation to
 * lighter variants on low-end devices, and builds the title animations. Their end callbacks chain
 * them: up, then down, then stay. Half a second after the down animation ends, FixedUpdate shows
 * the menu and decides between account creation, a login check, or a direct return to gifts. After
 * a successful login check, TryMainTitleNoticeDialog shows at most one notice dialog per call, and
 * each dialog's close or decline callback calls it again until every check has passed. Matchmaking
 * is then unblocked and bTryMainTitleNoticeDialogEnd is set.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;
using System.Collections.Generic;

[AddComponentMenu("_Scripts/SE/Stage/Custum/MainMenu/Title")]
public class StageCustumMainMenuTitle : BFPacketHandler
{
	public static StageCustumMainMenuTitle shared;
	
	protected AnimationPlay titleUP;
	protected AnimationPlay titleDOWN;
	protected AnimationPlay titleStay;
	protected AnimationPlay titleWaterDrop;
	
	public bool bTitleAniEnd;
	/// <summary>
	/// Seconds left before FixedUpdate runs the post-title decision; PlayEndDelegate sets it to 0.5
	/// when the down animation ends.
	/// </summary>
	protected float fTitleDownDelay;
	protected bool bNeedCheckReviewAchievement = true;
	protected bool bNeedCheckGLS_GameVersion = true;
	protected bool bNeedCheckSystemMessage = true;
	
	/// <summary>
	/// These statics survive scene reloads, so the first-entry login check and the GLS and Facebook
	/// page prompts happen at most once per application run. The instance flags above reset every
	/// time the component is created.
	/// </summary>
	public static bool bFirstEnterMainTitle = true;
	
	protected static bool bNeedCheckFacebookPageAchievement = true;
	protected static bool bNeedCheckGLSMessage = true;
	public static bool bTryMainTitleNoticeDialogEnd = false;
	
	protected bool bActivateFacebookPage;
	
	/// <summary>
	/// This expects BF2Stage.shared to be loaded with a current map whose object manager holds an
	/// animation whose name contains "TITLE.ANI". Matchmaking requests stay blocked until the
	/// notice chain or the non-first-entry path unblocks them.
	/// </summary>
	protected override void	Awake()
	{
		base.Awake();
		
		MultiplayData.shared.SetBlockingRequestMatching(true);
		
		shared = this;
		
        AnimationPlay spriteBackSky = BF2Stage.shared.GetCurrentMap().stageTransform.GetPlayObjectManager().FindAniPlayByContatins("TITLE.ANI");
		// On low devices the background's animation index 0 or 1 is remapped to 2 or 3, and on the
		// lowest tier to 4 or 5. The SKY and SEA sprite tracks then get the shader variants named
		// here.
		if (BF2Global.isLowDevice())
		{
			if (BF2Global.isLowLowDevice())
			{
				if (spriteBackSky.CurrAniIdx == 0)
					spriteBackSky.SetAnimation(4);
				else if (spriteBackSky.CurrAniIdx == 1)
					spriteBackSky.SetAnimation(5);
			}
			else
			{
				if (spriteBackSky.CurrAniIdx == 0)
					spriteBackSky.SetAnimation(2);
				else if (spriteBackSky.CurrAniIdx == 1)
					spriteBackSky.SetAnimation(3);
			}
			
			PlayObjectBase sky = spriteBackSky.GetAniTrackPlayObjectBaseForName("SKY");
			if (sky != null)
			{
				SpritePlay target = sky as SpritePlay;
				if (target != null)
				{
					target.renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Sprite2DNone;
				}
			}
			
			sky = spriteBackSky.GetAniTrackPlayObjectBaseForName("SEA");
			if (sky != null)
			{
				SpritePlay target = sky as SpritePlay;
				if (target != null)
				{
					target.renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Sprite2DNone_MVP;
				}
			}
		}
		
		PlayObjectBase island = spriteBackSky.GetAniTrackPlayObjectBaseForName("ISLAND");
		
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
			titleUP = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_01.ANI", ELMEMEX_LANGUAGE.HANGUL);
		else
			titleUP = AnimationPlay.CreateAnimationPlay(BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_01.ANI", ELMEMEX_LANGUAGE.ENGLISH);
		titleUP.linkTrackIndex = -1;
		titleUP.playEndDelegate = PlayEndDelegate;
		// titleUP is inserted into the background's object manager at the position just after the
		// ISLAND track's layer.
		spriteBackSky.GetPlayObjectManager().Insert(island.nLayerInManager+1, titleUP);
		
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
			titleDOWN = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_02.ANI", ELMEMEX_LANGUAGE.ENGLISH);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
			titleDOWN = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_02.ANI", ELMEMEX_LANGUAGE.HANGUL);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
			titleDOWN = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_02.ANI", ELMEMEX_LANGUAGE.JAPANESE);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
			titleDOWN = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_02.ANI", ELMEMEX_LANGUAGE.CHINESE);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
			titleDOWN = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_02.ANI", ELMEMEX_LANGUAGE.CHINESE_TRADITIONAL);
		// titleDOWN and titleStay start inactive and are switched on in turn by PlayEndDelegate.
		titleDOWN.gameObject.SetActive(false);
		titleDOWN.linkTrackIndex = -1;
		titleDOWN.playEndDelegate = PlayEndDelegate;
		titleDOWN.eventOccurDelegate = EventOccurDelegate;
		
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
			titleStay = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_03.ANI", ELMEMEX_LANGUAGE.ENGLISH);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)
			titleStay = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_03.ANI", ELMEMEX_LANGUAGE.HANGUL);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE)
			titleStay = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_03.ANI", ELMEMEX_LANGUAGE.JAPANESE);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE)
			titleStay = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_03.ANI", ELMEMEX_LANGUAGE.CHINESE);
		else if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL)
			titleStay = AnimationPlay.CreateAnimationPlay(spriteBackSky, BF2FilePath.BUILTIN_UI_SPLIT + "MAIN/TITLE_FONT_03.ANI", ELMEMEX_LANGUAGE.CHINESE_TRADITIONAL);
		titleStay.linkTrackIndex = -1;
		titleStay.gameObject.SetActive(false);
		
		// The water drop effect sits on the current map's F2 layer. Its third argument is 2, 3 or
		// 4, because Unity's integer Random.Range excludes the upper bound.
		titleWaterDrop = AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.F2).stageTransform,
			BF2FilePath.BUILTIN + "EFFECT/EFFECT_WATER_DROP.ANI", Random.Range(2, 5));
		titleWaterDrop.gameObject.SetActive(false);
		titleWaterDrop.SetPosition(480, 320);
	}
	
	/// <summary>
	/// Reacts only to custom events from titleDOWN.
	/// </summary>
	void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if (obj == titleDOWN)
		{
			if (eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
			{
                AnimationEventCustum eventCustum = eventBase as AnimationEventCustum;
				// A custom value of 500 triggers a stage vibration with mode NONE and nothing
				// else. Any other custom event replays the water drop.
				if (eventCustum.custumData1 == 500)
				{
					StageVibrate.shared.Vibrate(enSTAGE_VIBRATE_MODE.NONE);
					return;
				}
				
				// Clearing bEndAnimation lets the effect play again, and its end callback hides it
				// afterwards.
				titleWaterDrop.gameObject.SetActive(true);
				titleWaterDrop.bEndAnimation = false;
				titleWaterDrop.playEndDelegate = this.PlayEndDelegate;
			}
		}
	}
	
	/// <summary>
	/// Passed to the base RequestNotLogin. With a connection, it shows the LOGIN waiting indicator
	/// and sends a login request with the locale code. Without one, it shows a confirm dialog that
	/// leads to character select.
	/// </summary>
	bool requestSend_Login(bool bConnect)
	{
		if (bConnect)
		{
			User userConnect = AccountInfo.shared.MakeUserForLogin();
			
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.LOGIN);
			BFProxyServer.shared.Server.Login(userConnect, BF2TableElementString.LocaleCode);
			return	true;
		}
		
		GUIGlobalDialog.Create_Confirm(GotoCharacterSelect).Show(401060120);
		return	false;
	}
	
	protected override	void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch(code)
		{
		case NOTIFY_EVENT_CODE.LOGIN :
			// A LOGIN reply is ignored unless a request is pending. Any nonzero return code logs
			// out locally and reopens account creation.
			if(bWaitingResponse == false)
				break;
			bWaitingResponse = false;
			
			if(retCode != 0)
			{
				AccountInfo.shared.Logout(false);
				GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
			}
			break;
		
		// A disconnect counts as a failed login only while a reply is pending. The pending flag is
		// cleared in every case.
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER :
			if(bWaitingResponse)
			{
				AccountInfo.shared.Logout(false);
				GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
			}
			bWaitingResponse = false;
			break;
		}
	}
	
	void LoginCheckResult_FacebookReLogin(bool bResult)
	{
		if (bResult == false)
		{
			AccountInfo.shared.SetAccount(enACCOUNT_TYPE.NONE, string.Empty);
			GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
		}
	}
	
	/// <summary>
	/// Chains the title animations. When up ends, down starts. When down ends, stay is shown and
	/// the 0.5-second countdown starts. When the water drop ends, it is hidden.
	/// </summary>
	public void	PlayEndDelegate(PlayObjectBase obj)
	{
		if (obj == titleWaterDrop)
		{
			titleWaterDrop.gameObject.SetActive(false);
		}
		else if(obj == titleUP)
		{
			titleUP.gameObject.SetActive(false);
			titleDOWN.gameObject.SetActive(true);
		}
		else if(obj == titleDOWN)
		{
			titleDOWN.gameObject.SetActive(false);
			titleStay.gameObject.SetActive(true);
			bTitleAniEnd = true;
			fTitleDownDelay = 0.5f;
		}
	}
	
	void FixedUpdate()
	{
		// The decision block runs once, on the step where the delay first drops below zero; after
		// that the outer test fails until the delay is set again.
		if (bTitleAniEnd == true && fTitleDownDelay > 0)
		{
			fTitleDownDelay -= Time.deltaTime;
			
			if (fTitleDownDelay < 0)
			{
				GUIMainMenuTitleBtns menuBtns = GUIMainMenuTitleBtns.shared;
				GUIMainMenuUserInfo menuUserInfo = GUIMainMenuUserInfo.shared;
				
				if (MainMenuManager.shared.mainMenuLevel == enMAINMENU_LEVEL.TITLE)
				{
					menuBtns.Show();
					menuUserInfo.Show();
				}
				
				// Checked in this order: a login check still in progress, no account, an empty
				// user name, and otherwise a normal entry.
				if (GUIGlobalLoginCheck.bProgressLoginCheck)
				{
					GUIGlobalLoginCheck.actionLoginCheck = LoginCheckResult_Silent;
					GUIGlobalWaitingServerResponse.Shared().PushResponse(enCUSTUM_RESPONSE_ID.LOGIN_CHECK);
				}
				else if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
				{
					GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
				}
				else if (UserProfileInfo.shared.GetUserName().Length == 0)
				{
					if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK)
						GUIGlobalLoginCheck.LoginCheckWithRetryDialog(LoginCheckResult_FacebookReLogin);
					else
					{
						AccountInfo.shared.SetAccount(enACCOUNT_TYPE.NONE, string.Empty);
						GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
					}
				}
				else
				{
					// On first entry, a login check runs unless the last one already succeeded,
					// and its success starts the notice chain. On later entries only gifts are
					// refreshed and matchmaking is unblocked.
					if (bFirstEnterMainTitle == true)
					{
						if(GUIGlobalLoginCheck.bLastResult == false)
							GUIGlobalLoginCheck.LoginCheck(LoginCheckResult, false);
						else
							LoginCheckResult(true);
					}
					else
					{
						UserMessengerCommunity.shared.UpdateGifts();
						MultiplayData.shared.SetBlockingRequestMatching(false);
					}
				}
				
				// First entry is marked done only once the account type is neither NONE nor
				// UNKNOWN.
				if(AccountInfo.shared.AccountType != enACCOUNT_TYPE.NONE)
				if(AccountInfo.shared.AccountType != enACCOUNT_TYPE.UNKNOWN)
					bFirstEnterMainTitle = false;
			}
		}
	}
	
	/// <summary>
	/// Pops the waiting indicator pushed in FixedUpdate. A failed silent check falls back to a
	/// normal login check.
	/// </summary>
	void LoginCheckResult_Silent(bool bResult)
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enCUSTUM_RESPONSE_ID.LOGIN_CHECK);
		
		if (bResult == false)
			GUIGlobalLoginCheck.LoginCheck(LoginCheckResult, false);
		else
			LoginCheckResult(true);
	}
	
	void TryMainTitleNoticeDialog_Void()
	{
		TryMainTitleNoticeDialog();
	}
	/// <summary>
	/// Each call shows at most one dialog and returns. That dialog's decline, close or confirm
	/// callback calls this method again, and the flags stop any step from repeating. The method
	/// returns true on every path.
	/// </summary>
	bool TryMainTitleNoticeDialog()
	{
		// Review prompt: the review achievement is not complete, the account type is not NONE,
		// launchCount is even, and the level is at least ROOKIE1. Yes goes to
		// TryReviewAchievement.
		if(UserAchievement.shared.GetAchievementState(701010040) != enACHIEVEMENT_STATE.COMPLETE
		&& bNeedCheckReviewAchievement == true
		&& AccountInfo.shared.AccountType != enACCOUNT_TYPE.NONE
		&& UserProfileInfo.shared.launchCount % 2 == 0		// 2회의 배수로 나타나게 만들어 둔다.
		&& UserProfileInfo.shared.LevelType >= SE.Flow.Model.Level.LEVEL_TYPE.ROOKIE1
		)
		{
			GUIGlobalDialog.Create_YesNo(TryReviewAchievement, TryMainTitleNoticeDialog).Show(402070020);
			bNeedCheckReviewAchievement = false;
			return true;
		}
		
		// GLS message: shown once per application run when one is unopened.
		if(bNeedCheckGLSMessage == true
		&& UserMessengerCommunity.shared.IsNotOpenGLSMessage())
		{
			GUIGLSMessagePaper.Show(TryMainTitleNoticeDialog_Void);
			bNeedCheckGLSMessage = false;
			return true;
		}
		
		
		// System notice: closing it also refreshes the unread message count.
		if(UserNoticeDataInfo.shared.IsNotOpenNoticeMessage()
		&& bNeedCheckSystemMessage)
		{
			GUISystemMessagePaper sysMsgUI = GUISystemMessagePaper.Show(TryMainTitleNoticeDialog_Void);
			sysMsgUI.deleCloseDialog_End += CheckSystemMessageRead;
			bNeedCheckSystemMessage = false;
			return true;
		}
		
		// Version check: when GLS data is loaded and an update is reported, 1 offers an optional
		// update and 2 shows a confirm whose callback does not return to this chain.
		if (bNeedCheckGLS_GameVersion == true
		&& GLSLoader.shared != null && GLSLoader.shared.bResult == true
		&& GLSLoader.shared.isNeedUpdate() != 0)
		{
			if(GLSLoader.shared.isNeedUpdate() == 1)	// 필수 업데이트가 아님
				GUIGlobalDialog.Create_YesNo(DoAppUpdate, TryMainTitleNoticeDialog).Show(401060455);
			else if(GLSLoader.shared.isNeedUpdate() == 2)	// 필수 업데이트
				GUIGlobalDialog.Create_Confirm(Strong_DoAppUpdate).Show(401060450);
			bNeedCheckGLS_GameVersion = false;
			
			return true;
		}
		
		// The gift check receives this method as its callback; while it reports true, the chain
		// stops here.
		if(UserGiftBoxInfo.shared.CheckNewGiftAndNotice(TryMainTitleNoticeDialog))
			return true;
		
		// Matchmaking is unblocked and the weekly aquarium request is sent even when the Facebook
		// page prompt below still follows.
		MultiplayData.shared.SetBlockingRequestMatching(false);
		UserMessengerCommunity.shared.RequestAquariumOfTheWeekUser(null);
		
		// Facebook page prompt: a Facebook account, the achievement not complete, and launchCount
		// a multiple of 3. On launch 6, for example, both this prompt and the review prompt can
		// qualify.
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK
		&& bNeedCheckFacebookPageAchievement == true
		&& UserAchievement.shared.GetAchievementState(701010140) != enACHIEVEMENT_STATE.COMPLETE
		&& UserProfileInfo.shared.launchCount % 3 == 0)
		{
			bNeedCheckFacebookPageAchievement = false;
			GUIGlobalDialog.Create_YesNo(TryOpenFacebookPage, TryMainTitleNoticeDialog).Show(411070100);
			
			return true;
		}
		
		// Marks the end of the chain for other code that reads this static.
		bTryMainTitleNoticeDialogEnd = true;
		
		return true;
	}
	
	void CheckSystemMessageRead()
	{
		if(GUIMainMenuUserInfo.shared != null)
		{
			GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
		}
	}
	
	/// <summary>
	/// Sets the flag so that OnApplicationPause, when the app resumes from the opened page, checks
	/// whether the page was liked.
	/// </summary>
	bool TryOpenFacebookPage()
	{
		bActivateFacebookPage = true;
		SEFacebook.shared.OpenFacebookPage(BF2Global.facebookPageID);
		return true;
	}
	
	/// <summary>
	/// Only the first resume after opening the page checks the like, because the flag is cleared
	/// here.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		if (bPause == false && bActivateFacebookPage == true)
		{
			bActivateFacebookPage = false;
			
			BF2FacebookHandler.shared.CheckFacebookPageLike(CheckFacebookPageLikeResult, BF2Global.facebookPageID);
		}
	}
	
	/// <summary>
	/// A like completes the page achievement and sets up its reward. No like leaves it incomplete.
	/// </summary>
	void CheckFacebookPageLikeResult(bool bLike)
	{
		if (bLike)
		{
			UserAchievement.shared.SetComplete(701010140);
			GUIAchievementReward.shared.SetupReward(701010140);
		}
	}
	
	void LoginCheckResult(bool bResult)
	{
		if (bResult == true)
		{
			TryMainTitleNoticeDialog();
			UserMessengerCommunity.shared.UpdateGifts();
		}
	}
	
	/// <summary>
	/// Opens the app update and then continues the notice chain.
	/// </summary>
	bool DoAppUpdate()
	{
		BF2Global.shared.OpenAppUpdate();
		TryMainTitleNoticeDialog();
		return true;
	}
	
	/// <summary>
	/// Opens the app update without continuing the chain.
	/// </summary>
	bool Strong_DoAppUpdate()
	{
		BF2Global.shared.OpenAppUpdate();
	
		return false;
	}
	
	/// <summary>
	/// Without network access, a confirm dialog leads back to the chain. Otherwise the review URL
	/// is opened, the achievement is marked complete at once, and the chain continues while the
	/// coroutine shows the reward.
	/// </summary>
	bool TryReviewAchievement()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIGlobalDialog.Create_Confirm(TryMainTitleNoticeDialog).Show(401060190);
			return true;
		}
		
		Application.OpenURL(BF2Global.shared.GetReviewURL());
		
		UserAchievement.shared.SetComplete(701010040);

		InputControl.shared.InputDisable();
		
		StartCoroutine(MyCoroutine());
		
		TryMainTitleNoticeDialog();
		
		return true;
	}

	/// <summary>
	/// Input stays disabled for one second after the review page opens, and then the reward is set
	/// up and input is enabled again.
	/// </summary>
	System.Collections.IEnumerator MyCoroutine()
	{
		yield return new WaitForSeconds(1.0f);
		
		GUIAchievementReward.shared.SetupReward(701010040);
	
		InputControl.shared.InputEnable();
	}
	
	bool Try_Facebook_GameServer_Success()
	{
		AccountInfo.shared.SetbValidate(true);
		
		GotoCharacterSelect();
		return true;
	}
	
	bool OfflinePlay()
	{
		GotoCharacterSelect();
		
		return true;
	}
	
	/// <summary>
	/// A NONE account becomes UNKNOWN with the id "Unknown" before the scene change. Since UNKNOWN
	/// does not count as a real account, bFirstEnterMainTitle stays set.
	/// </summary>
	bool TryOfflinePlay()
	{
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
		{
			AccountInfo.shared.SetAccount(enACCOUNT_TYPE.UNKNOWN, "Unknown");
		}
		
		AccountInfo.shared.SetbValidate(false);
		OfflinePlay();
		
		return true;
	}
	
	bool Try_Guest_Gameserver_Success()
	{
		AccountInfo.shared.SetAccount(enACCOUNT_TYPE.GUEST, "GuestID");
		AccountInfo.shared.SetbValidate(true);

		GotoCharacterSelect();
		return true;
	}
	
	/// <summary>
	/// Facebook and guest results store their account id as not yet validated and go straight to
	/// character select through TryOfflinePlay.
	/// </summary>
	void actionCreateAccountResult(bool bCreated, enACCOUNT_TYPE accountType)
	{
		if (bCreated)
		{
			if (accountType == enACCOUNT_TYPE.FACEBOOK)
			{
				AccountInfo.shared.SetAccount(enACCOUNT_TYPE.FACEBOOK, BF2FacebookJoin.strAccountID);
				AccountInfo.shared.SetbValidate(false);
				
				TryOfflinePlay();
			}
			else if (accountType == enACCOUNT_TYPE.GUEST)
			{
				AccountInfo.shared.SetAccount(enACCOUNT_TYPE.GUEST, GUIGlobalCreateAccount.guestID);
				AccountInfo.shared.SetbValidate(false);
				TryOfflinePlay();
			}
			else
			{
				// Any other created account type reopens account creation, and a failure shows a
				// confirm that does the same. The flow loops until a Facebook or guest account is
				// made.
				GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
			}
		}
		else
		{
			GUIGlobalDialog.Create_Confirm(OpenCreateAccount).Show(401060130);	// 제대로 된 계정을 만들지 못했습니다.
		}
	}
	
	bool OpenCreateAccount()
	{
        GUIGlobalCreateAccount.CreateAccount(actionCreateAccountResult);
		return true;
	}
	
	/// <summary>
	/// An invalid Facebook account sends the user back to account creation; a valid one starts the
	/// login request.
	/// </summary>
	void actionFacebookValidateCheck(bool bValidate)
	{
		if (!bValidate)
			OpenCreateAccount();
		else
			RequestNotLogin(requestSend_Login);
	}
	
	bool GotoCharacterSelect()
	{
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.CHARACTER_SELECT);
		return	true;
	}
	
	/// <summary>
	/// Deactivates the object only when its fade ended at alpha 0, as Hide's fade does.
	/// </summary>
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if (playObjectBase.GetColor().a == 0)
		{
			playObjectBase.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides both intro animations and runs titleDOWN's end branch, which shows titleStay and
	/// starts the 0.5-second countdown that leads to the login decision.
	/// </summary>
	public void SkipTitleUpDown()
	{
		titleUP.gameObject.SetActive(false);
		titleDOWN.gameObject.SetActive(false);
		PlayEndDelegate(titleDOWN);
	}
	
	/// <summary>
	/// Starts titleStay fully transparent and fades it to opaque with a duration argument of 1.
	/// </summary>
	public void Show()
	{
		titleStay.SetColor(new Color(1, 1, 1, 0));
		titleStay.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransition(titleStay, new Color(1, 1, 1, 1), 1, -1000);
	}
	
	/// <summary>
	/// Fades titleStay to transparent with a duration argument of 0.5, and the end callback then
	/// deactivates it.
	/// </summary>
	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransition(titleStay, new Color(1, 1, 1, 0), 0.5f, -1000, PlayObjectTransitionEndDelegate);
	}
	
	/// <summary>
	/// During application quit, this returns before base cleanup and leaves shared set.
	/// </summary>
	protected override void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit) return;
		
		base.OnDestroy();
		
		shared = null;
	}
}
