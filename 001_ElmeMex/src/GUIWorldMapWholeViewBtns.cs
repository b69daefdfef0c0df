/*
 * Builds the world map's overlay of buttons and counters and routes taps on them. Awake picks the
 * balloon and shop objects from the world map, with theme 302 swapping both. It then creates a
 * panel and, outside multiplayer, adds the invite animation, the time machine button, the point,
 * coin and titanium counters laid out left to right, and one WorldMapTopRankerPicture per stage
 * whose UIID is a multiple of 10, then registers TouchBegin and BackPressed under key 302.
 * FixedUpdate pops the ranker pictures in one at a time; TouchBegin opens rankings, shop, notices
 * or dialogs; Show and Hide fade everything, and OnDestroy unregisters under the same key.
 */
using UnityEngine;
using System.Collections.Generic;
using CyleDor.Ranking.Prilevik;

public class GUIWorldMapWholeViewBtns : MonoBehaviour
{
	/// <summary>
	/// The one live instance, set in Awake and cleared in OnDestroy, so other code can reach
	/// UpdateCoin, UpdateTitanium, Show or Hide.
	/// </summary>
	public static GUIWorldMapWholeViewBtns shared = null;
	protected internal PlayObjectBase play_AirBalloon = null;
	protected internal PlayObjectBase play_Shop = null;
	PlayObjectPanel panel;
	/// <summary>
	/// One entry per stage picked in Awake; FixedUpdate, TouchBegin, Hide and OnDestroy all walk
	/// this list in insertion order.
	/// </summary>
	List<WorldMapTopRankerPicture> listRankerPicture = new List<WorldMapTopRankerPicture>();
	SpritePlay sprSinglePoint;
	SpritePlay sprCoin;
	SpritePlay sprTitanium;
	AnimationPlay aniTimeMachine;
	protected internal AnimationPlay aniFacebook;
	/// <summary>
	/// True while a ranking speech bubble is shown scaled up; TouchBegin uses it to shrink the open
	/// bubble before opening another, and Hide clears it.
	/// </summary>
	bool bRankSpeechScaleUP;
	/// <summary>
	/// Countdown in seconds between ranker picture pop-ins; FixedUpdate resets it to 0.1 after each
	/// ScaleUP that starts.
	/// </summary>
	float fDelayScaleUP;


	void Awake () 
	{
		shared = this;

		// The default balloon is a named track of the basic world map animation; theme 302
		// replaces it with a map object found by table ID.
		play_AirBalloon = WorldMapSelect.shared.aniWorldMapBasic.GetAniTrackPlayObjectBaseForName("AIR BALLOON");
		if (WorldMapManager.shared.theme == 302u) {			// 몽나라
			play_AirBalloon = BF2Stage.shared.GetCurrentMap().FindWithTableID(120120030u);
		}
		// With unread notices the balloon gets its alternate animation for themes 301 and 302;
		// LoadSystemMessagePaperResult makes the same choice again after the notice paper closes.
		if (UserNoticeDataInfo.shared.IsNotOpenNoticeMessage() && play_AirBalloon != null) {
			if (WorldMapManager.shared.theme == 301u) {			// 스페이스
				(play_AirBalloon as AnimationPlay).SetAnimation(32);
			} else if (WorldMapManager.shared.theme == 302u) {	// 몽나라
				(play_AirBalloon as AnimationPlay).SetAnimation(17);
			}
		}

		play_Shop = WorldMapSelect.shared.aniWorldMapBasic.GetAniTrackPlayObjectBaseForName("SHOP");
		if (WorldMapManager.shared.theme == 302u) {	// 몽나라
			// For theme 302 the shop is the whole basic world map animation, so every shop fade
			// and active toggle below skips theme 302.
			play_Shop = WorldMapSelect.shared.aniWorldMapBasic;
		}

		panel = PlayObjectPanel.CreatePanel( GUIWorldMapCustum.shared, "WorldMapWholeView" );

		// 멀티플레이 모드가 아닌 상황에서만 버튼들을 보여준다
		if (MultiplayData.shared.MultiplayActive == false) {
			//+친구초청이벤트
			//> 준비된 초대할 유저가 없으면 친구초청 애니 안보여줌. 0 check해서
			if (BFProxyServer.shared.Server.IsLogin == true && BFProxyServer.shared.Server.Me.CntInviteFriend < 25
			 && BF2FacebookHandler.shared.CheckInviteAbleUserCount() > 0 && BF2Global.serviceMarket != enSERVICE_MARKET.TSTORE) {
				// The invite animation exists only when logged in with fewer than 25 invites used,
				// at least one invitable user and a market other than TSTORE; otherwise
				// aniFacebook stays null and every later use checks for that.
				aniFacebook = AnimationPlay.CreateAnimationPlay( panel,
					BF2FilePath.BUILTIN + "UI/SOCIAL_FREECOINS.ANI", 0 );
				aniFacebook.SetPosition( BF2Screen.center );
				// After its single loop ends, PlayEndDelegate_FacebookDown switches it to
				// animation 1.
				aniFacebook.playEndDelegate = PlayEndDelegate_FacebookDown;
				aniFacebook.SetMaxLoopCnt(1);			// 한번 까닥거리구 멈추도록
			}

			aniTimeMachine = AnimationPlay.CreateAnimationPlay( panel,
				BF2FilePath.BUILTIN + "UI/UI_TIMEMACHINE_BUTTON.ANI", 0 );
			aniTimeMachine.SetPosition( 36f, 37f );

			sprSinglePoint = SpritePlay.CreateSpritePlay( panel,
				BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 0 );
			sprSinglePoint.SetPosition( 75f, 38f );
			sprSinglePoint.CreateText( 402040530 );
			sprSinglePoint.GetTextMesh_Play().textMesh.SetAppendFormatInTable( 0,
				UserProfileInfo.shared.singlePoint.ToString("n0") );
			sprSinglePoint.GetTextMesh_Play().SetLeftCenterAlignment();
			// Text starts 5 pixels right of the icon sprite.
			sprSinglePoint.GetTextMesh_Play().SetPosition(
				5 + sprSinglePoint.GetCurrSprWidth(), 0f );
			sprSinglePoint.UpdateAnimationRecursively();

			SERect rtCurrSP;
			// The counter's full boundary width, icon plus text, places the next counter.
			sprSinglePoint.GetBoundaryRect( out rtCurrSP );

			sprCoin = SpritePlay.CreateSpritePlay( panel,
				BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 1 );
			// The coin counter starts 20 pixels past the point counter's width; e.g. a point
			// counter 120 wide at x 75 puts the coin icon at x 215.
			sprCoin.SetPosition( sprSinglePoint.GetPosition()
				+ new Vector2( rtCurrSP.width + 20f, 0f ) );
			sprCoin.CreateText( 402040535 );
			// UpdateCoin needs sprCoin assigned and its text created, so it has to follow
			// CreateText.
			UpdateCoin();
			sprCoin.GetTextMesh_Play().SetLeftCenterAlignment();
			sprCoin.GetTextMesh_Play().SetPosition(
				5 + sprCoin.GetCurrSprWidth(), 0f );
			sprCoin.UpdateAnimationRecursively();

			SERect rtCurrCoin;
			sprCoin.GetBoundaryRect( out rtCurrCoin );

			sprTitanium = SpritePlay.CreateSpritePlay( panel,
				BF2FilePath.BUILTIN + "UI/UI_WORLDMAP_ICONS.ISP", 2 );
			sprTitanium.SetPosition( sprCoin.GetPosition()
				+ new Vector2( rtCurrCoin.width + 20f, 0f ) );
			sprTitanium.CreateText( 402040536 );
			UpdateTitanium();
			sprTitanium.GetTextMesh_Play().SetLeftCenterAlignment();
			sprTitanium.GetTextMesh_Play().SetPosition(
				5 + sprTitanium.GetCurrSprWidth(), 0f );
			sprTitanium.UpdateAnimationRecursively();

			bool bJapan = true;

			if ( bJapan ) {
				// The stage folder ID is theme*100+1, e.g. theme 301 gives 30101.
				BF2TableFolder folder = BF2Table.shared.GetFolder(
					TABLE_ELEMENT_TYPE.BF_STAGE, WorldMapManager.shared.theme*100+1 );
				foreach ( BF2TableElementStage element in folder.GetElements() ) {
					UserStagePlayInfo stageInfo = UserStageInfo.shared
						.GetStageInfo( element.UIID );
					// Only stages whose UIID is a multiple of 10 get a ranker picture.
					if ( element.UIID % 10 != 0 ) {
						continue;
					}
					WorldMapTopRankerPicture play = new WorldMapTopRankerPicture(
						element.UIID, panel );
					listRankerPicture.Add( play );
				}
			}

			// Key 302 is the one OnDestroy passes to DEL_DelegateMethod and
			// DEL_DelegateMethod_BackPressed; both sides must match.
			InputControl.shared.ADD_DelegateMethod(
				TouchBegin, null, null, 302 );
			// 폰 back 버튼관련
			InputControl.shared.ADD_DelegateMethod_BackPressed(
				BackPressed, 302 );	
		}

		// 멀티서버 모드의 시점이라면 공지사항 풍선 버튼을 숨겨줘야한다.
		if (MultiplayData.shared.MultiplayActive) {
			// In multiplayer the balloon and shop are hidden, otherwise re-enabled; the shop is
			// left alone for theme 302, where it is the whole map animation.
			if (play_AirBalloon != null) {
				play_AirBalloon.transform.gameObject.SetActive(false);
			}
			if (play_Shop != null && WorldMapManager.shared.theme != 302u) {			// 몽나라는 상점버튼이 풍선상점과 겹쳐서 풍선만 보이도록.. 
				play_Shop.transform.gameObject.SetActive(false);
			}
		}
		// 멀티서버 모드가 아니라면 공지사항 풍선 버튼을 다시 보여준다.
		else
		{
			if (play_AirBalloon != null) {
				play_AirBalloon.transform.gameObject.SetActive(true);
			}
			if (play_Shop != null && WorldMapManager.shared.theme != 302u) {			// 몽나라는 상점버튼이 풍선상점과 겹쳐서 풍선만 보이도록.. 
				play_Shop.transform.gameObject.SetActive(true);
			}
		}

	}

	void PlayEndDelegate_FacebookDown (PlayObjectBase obj)
	{
		// Runs once when the single loop ends; clearing the delegate and bEndAnimation and setting
		// the loop count to 0 lets animation 1 keep repeating.
		aniFacebook.SetAnimation( 1 );
		aniFacebook.playEndDelegate = null;
		aniFacebook.bEndAnimation = false;
		aniFacebook.SetMaxLoopCnt(0); 	// 한번멈췄다가 다시 반복.. true는 다시 시작해도 처음부터 다시 시작되지않음....
	}

	/// <summary>
	/// Returns false in multiplayer, true without acting while PlayObjectRoot.prevShared is set,
	/// false while the balloon is mid-fade (alpha not 1), and otherwise goes back to the main title
	/// and returns true.
	/// </summary>
	bool BackPressed ()
	{
		// 멀티서버 모드라면 해당 입력을 무시할 수 있도록!
		if (MultiplayData.shared.MultiplayActive) {
			return false;
		}
		if (PlayObjectRoot.prevShared != null) {
			return true;
		}
		if (play_AirBalloon != null && play_AirBalloon.localColor.a != 1f) {
			return false;
		}
		
		BackEvent();
		return true;
	}

	/// <summary>
	/// Shared by the back key and balloon layer 10: resets the pause menu selection, plays the
	/// button sound and loads the main title scene.
	/// </summary>
	void BackEvent ()
	{
		// 이전 페이지에서 나갈때 다른메뉴가 선택되었다면 재선택될 수 있도록 메뉴선택을 초기화 해준다.
		GUIStagePause.selectedMenu = enSTAGE_PAUSE_MENU.NONE;

		BF2Sound.PlayButtonPush();
		BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.MAIN_TITLE );
	}

	/// <summary>
	/// Callback given to GUISystemMessagePaper.Show; picks animation 32 or 17 while notices are
	/// unread and 33 or 13 once all are read, for themes 301 and 302; other themes keep the current
	/// animation.
	/// </summary>
	void LoadSystemMessagePaperResult ()
	{
		if ( play_AirBalloon != null ) {
			// 새 노티스가 있으면 파란색 아이콘
			if (UserNoticeDataInfo.shared.IsNotOpenNoticeMessage()) {
				if (WorldMapManager.shared.theme == 301u) {			// 스페이스
					(play_AirBalloon as AnimationPlay).SetAnimation(32);
				} else if (WorldMapManager.shared.theme == 302u) {	// 몽나라
					(play_AirBalloon as AnimationPlay).SetAnimation(17);
				}
			}
			else		// 아니면 빨간색
			{
				if (WorldMapManager.shared.theme == 301u) {			// 스페이스
					(play_AirBalloon as AnimationPlay).SetAnimation(33);
				} else if (WorldMapManager.shared.theme == 302u) {	// 몽나라
					(play_AirBalloon as AnimationPlay).SetAnimation(13);
				}
			}
		}
	}

	/// <summary>
	/// Tests the touch in a fixed order: ignored while the grade overlay exists or the panel is not
	/// fully opaque; then balloon layers, shop, an open ranking bubble, bubble toggling, invite,
	/// time machine, coin and titanium. Returning true stops the checks.
	/// </summary>
	public bool TouchBegin ( Vector2 vLTPos, BF2Touch touch )
	{
		if ( WorldMapSelect.shared.aniWorldMapGrade != null ) {
			return false;
		}
		if ( panel.localColor.a != 1f ) {
			return false;
		}
		// Only a fully opaque balloon takes taps, so taps during Show or Hide fades pass through.
		if ( play_AirBalloon != null && play_AirBalloon.localColor.a == 1f ) {
			int layer = play_AirBalloon.checkCollisionWithPoint(
				touch.GetLTScreenPositionRate() );
			// Layer 10 of the balloon acts as back. Layer 11 opens the notice paper and consumes
			// the touch.
			if ( layer == 10 ) {
				BackEvent();
				return true;
			} else if ( layer == 11 ) {
				GUISystemMessagePaper.Show( LoadSystemMessagePaperResult );
				return true;
			}
		}
		if ( play_Shop != null && play_Shop.localColor.a == 1f
			&& play_Shop.checkCollisionWithPoint(
				touch.GetLTScreenPositionRate() ) != -1 ) {
			BF2Sound.PlayButtonPush();
			// The shop opens by checking, and downloading if needed, its asset bundle.
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.SHOP_MAIN );
			return true;
		}

		foreach ( WorldMapTopRankerPicture play in listRankerPicture )
		{
			if ( play.speech == null ) {
				continue;
			}
			// A tap on an open bubble opens the full stage ranking, in friend mode when the
			// picture came from friend rankings.
			if ( play.speech.GetPanel().gameObject.activeSelf
				&& play.speech.GetPanel().checkBoundaryRectWithPoint(
					touch.GetLTScreenPositionRate() )
			) {
				GUIGlobalStageRanking.Show( play.stageID, play.bFriend );
				return true;
			}
		}

		// 이미 말풍선 커진게 있으면 줄여버리기
		WorldMapTopRankerPicture playExcept = null;
		if ( bRankSpeechScaleUP )
		{
			foreach ( WorldMapTopRankerPicture play in listRankerPicture )
			{
				if ( play.speech == null ) {
					continue;
				}
				if ( play.speech.GetPanel().gameObject.activeSelf ) {
					play.speech.Hide_ScaleDOWN(0.25f);
					// The picture whose bubble was just closed is remembered so the pass below
					// does not reopen it from the same tap; tapping an open bubble's picture
					// therefore just closes it.
					playExcept = play;
				}
			}
			bRankSpeechScaleUP = false;
		}

		// 말풍선 키워주기
		foreach ( WorldMapTopRankerPicture play in listRankerPicture )
		{
			// Only pictures that have popped in, have ranking data and own a bubble can open one;
			// the break keeps at most one bubble open.
			if ( play.bScaleUP == false || play.bFailed || play.speech == null ) {
				continue;
			}
			if ( play == playExcept ) {
				continue;
			}
			if ( play.sprPicture.checkBoundaryRectWithPoint(
				touch.GetLTScreenPositionRate() )
			) {
				BF2Sound.PlayButtonPush();
				play.speech.Show_ScaleUP(0.25f);
				bRankSpeechScaleUP = true;
				break;
			}
		}

		//+친구초대이벤트
		if ( aniFacebook != null ) {
			// The alpha check ignores taps while the animation fades out after
			// DoAction_InviteResult.
			if ( aniFacebook.GetColor().a == 1f && aniFacebook.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
				BF2Sound.PlayButtonPush();
				// Non-Facebook accounts log in first; FacebookLoginResult then shows the same
				// invite prompt.
				if ( AccountInfo.shared.AccountType != enACCOUNT_TYPE.FACEBOOK ) {
					// 로그인이 필요
					GUIGlobalLoginStateChange.Login ( FacebookLoginResult );
				} else {
					// 로그인이 되어있으면 팝업창 출력
					GUIGlobalDialog.Create_YesNo(InviteFacebookFriend,null).Show( 411070040 );
				}
				return true;
			}
		}

		if ( aniTimeMachine != null ) {
			if ( aniTimeMachine.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
				// The time machine, coin and titanium taps open their UI without returning, so the
				// method continues and ends with false.
				GUITimeMachine.Show( null );
			}
		}

		if ( sprCoin != null ) {
			if ( sprCoin.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
				// Opens the shop on its bank tab and hides the stage map; OnExitCategoryUI shows
				// the map again.
				MainShopCategoryUI shop = MainShopCategoryUI.CreateCategoryUIAll( OnExitCategoryUI );
				shop.SetCategoryOptionAll();
				shop.CategoryIndex = SHOP_TAB_INDEX.BANK;
				BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive( false );
			}
		}

		if ( sprTitanium != null ) {
			if ( sprTitanium.checkBoundaryRectWithPoint( touch.GetLTScreenPositionRate() ) ) {
				MainShopCategoryUI shop = MainShopCategoryUI.CreateCategoryUIAll( OnExitCategoryUI );
				shop.SetCategoryOptionAll();
				shop.CategoryIndex = SHOP_TAB_INDEX.BANK;
				// Same as the coin path, then selects the titanium sub-tab.
				shop.OnSubTitanium();
				BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive( false );
			}
		}
		return false;
	}

	void OnExitCategoryUI ( bool bBuyItem )
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive( true );
	}

	void FacebookLoginResult( bool bResult )
	{
		if ( bResult ) {
			GUIGlobalDialog.Create_YesNo(InviteFacebookFriend,null).Show( 411070040 );
		}
	}

	/// <summary>
	/// Yes handler of the invite prompt: with no network it shows a notice, otherwise asks the
	/// Facebook handler for requests to 5 random friends; returns true either way.
	/// </summary>
	bool InviteFacebookFriend()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			GUIGlobalDialog.Create_Confirm(null).Show( 401060190 );
			return true;
		}

		BF2FacebookHandler.shared.friendRequestRandom( facebookFriendRequestResult, 5 );
		return true;
	}

	/// <summary>
	/// Callback of the invite action; fades out the invite animation once the 25 invite cap is
	/// reached or no invitable users remain. Since &amp;&amp; binds tighter than ||, a zero user
	/// count is enough on its own.
	/// </summary>
	public void DoAction_InviteResult (bool bResult)
	{
		if (BFProxyServer.shared.Server.IsLogin == true && BFProxyServer.shared.Server.Me.CntInviteFriend >= 25
		  || BF2FacebookHandler.shared.CheckInviteAbleUserCount() == 0) {
			if (aniFacebook != null) {
				PlayObjectTransitionColor.CreateTransitionFadeOut( aniFacebook, 0.5f );
			}
		}
	}

	// Result는 리스트에 포함된 사람 중 초대 완료된 수가 넘어온다!!!
	void facebookFriendRequestResult( int invitedCount )
	{
		// Zero or negative counts send nothing to the server.
		if (invitedCount <= 0)	return;
		// Reports the invite count as an INVITE_FRIEND action; DoAction_InviteResult runs on the
		// result.
		PacketHandler_Action.DoAction( DoAction_InviteResult, (byte)ElmeMex.Game.BigFish2.ACTION_ID.INVITE_FRIEND, (uint)invitedCount, 0, 0, 0 );
	}

	/// <summary>
	/// Pops in at most one picture per pass: the loop stops at the first picture neither scaled up
	/// nor failed. If that one is not ready, ScaleUP returns false, the timer stays expired and
	/// later pictures wait; e.g. three loaded pictures appear 0.1 s apart.
	/// </summary>
	void FixedUpdate ()
	{
		fDelayScaleUP -= Time.deltaTime;
		if ( fDelayScaleUP <= 0f ) {
			foreach ( WorldMapTopRankerPicture play in listRankerPicture )
			{
				if ( play.bScaleUP || play.bFailed ) {
					continue;
				}
				if ( play.ScaleUP() ) {
					fDelayScaleUP = 0.1f;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Does nothing when the counters were never created, as in multiplayer.
	/// </summary>
	public void UpdateTitanium ()
	{
		if ( sprTitanium != null ) {
			sprTitanium.GetTextMesh_Play().textMesh.SetAppendFormatInTable( 0,
				UserProfileInfo.shared.GetTitanium().ToString("n0") );
		}
	}

	public void UpdateCoin ()
	{
		if ( sprCoin != null ) {
			sprCoin.GetTextMesh_Play().textMesh.SetAppendFormatInTable( 0,
				UserProfileInfo.shared.coin.ToString("n0") );
		}
	}

	/// <summary>
	/// Fades the balloon, the shop (except theme 302) and the panel to full opacity over 0.5 s;
	/// TouchBegin reacts only once the panel alpha reaches 1.
	/// </summary>
	public void Show ()
	{
		if ( play_AirBalloon != null ) {
			PlayObjectTransitionColor.CreateTransition( play_AirBalloon, new Color(1f,1f,1f,1f), 0.5f );
		}
		if ( play_Shop != null && WorldMapManager.shared.theme != 302u) {
			PlayObjectTransitionColor.CreateTransition( play_Shop, new Color(1f,1f,1f,1f), 0.5f );
		}
		PlayObjectTransitionColor.CreateTransition( panel, new Color(1f,1f,1f,1f), 0.5f );
	}

	/// <summary>
	/// Shrinks any open bubble, removes running transitions on the balloon, shop and panel, then
	/// fades them to transparent over 0.1 s.
	/// </summary>
	public void Hide ()
	{
		foreach ( WorldMapTopRankerPicture play in listRankerPicture )
		{
			if ( play.speech == null ) {
				continue;
			}
			if ( play.speech.GetPanel().gameObject.activeSelf ) {
				play.speech.Hide_ScaleDOWN(0.25f);
			}
		}
		bRankSpeechScaleUP = false;
		if ( play_AirBalloon != null ) {
			PlayObjectTransitionManager.shared.Remove( play_AirBalloon );
		}
		if ( play_Shop != null && WorldMapManager.shared.theme != 302u ) {
			PlayObjectTransitionManager.shared.Remove( play_Shop );
		}
		PlayObjectTransitionManager.shared.Remove( panel );
		if ( play_AirBalloon != null ) {
			PlayObjectTransitionColor.CreateTransition( play_AirBalloon, new Color(1f,1f,1f,0f), 0.1f );
		}
		if ( play_Shop != null && WorldMapManager.shared.theme != 302u ) {
			PlayObjectTransitionColor.CreateTransition( play_Shop, new Color(1f,1f,1f,0f), 0.1f );
		}
		PlayObjectTransitionColor.CreateTransition( panel, new Color(1f,1f,1f,0f), 0.1f );
	}

	/// <summary>
	/// Skipped while the application quits. Otherwise each ranker picture is withdrawn from the
	/// Facebook picture wait list and the ranking requests, then the input delegates under key 302
	/// are removed.
	/// </summary>
	void OnDestroy ()
	{
		if ( BF2Global.bOnApplicationQuit ) {
			return;
		}
		if ( FacebookManager.shared != null && UserStageRankingInfo.shared != null ) {
			foreach ( WorldMapTopRankerPicture play in listRankerPicture )
			{
				FacebookManager.shared.DelWaitingProfilePicture(play);
				UserStageRankingInfo.shared.RemoveRequest( play );
			}
		}
		shared = null;
		InputControl.shared.DEL_DelegateMethod( 302 );
		InputControl.shared.DEL_DelegateMethod_BackPressed( 302 );
	}
}
