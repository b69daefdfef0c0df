/*
 * Shows a modal invitation window where the player picks a multiplayer league. It then takes the
 * server through three steps: joining the lobby, making a room sized for the invitees plus the
 * player, and requesting a match with their serial numbers. Show builds the window and registers
 * TouchBegin, and the OK button starts the chain. Each server reply arrives in ServerEventHandler,
 * which sends the next request only when the inherited bWaitingResponse flag shows that reply was
 * expected. After matching succeeds the window enters WAIT, where FixedUpdate enforces a time
 * limit and the OK button becomes a cancel button until the room freezes.
 */
using UnityEngine;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;


public class GUIGlobalMultiChallengeRequest : BFPacketHandler
{	
	/// <summary>
	/// START covers choosing a league before any request is sent; WAIT begins only after the
	/// matching request succeeds.
	/// </summary>
	public enum CHALLENGE_STATE
	{	
		START = 0,
		WAIT,
	}
	////////////////////////////////////////////////////////////////////////////////
	private PlayObjectPanel		playObjectRootPanel;
	private SpritePlay 			sprGrayMask;
	private AnimationPlay 		aniMultiChallengeWindow;
	private CHALLENGE_STATE		currentChallengeState;
	private SETextMesh_Play		txtLeagueNotice;
	private SpritePlay			sprChallengeOK;
	private SpritePlay			sprChallengeNO;
	/// <summary>
	/// One icon per league, indexed by the enMULTI_LEAGUE value cast to int; each icon uses motion
	/// i*2 when unselected and i*2+1 when selected.
	/// </summary>
	private SpritePlay[]		sprLeagueImage = new SpritePlay[3];
	private enMULTI_LEAGUE		selectedMultiLeagueType;
	private CloseDialog_End		deleClose_End;
	private List<string>		listUserNames = new List<string>();
	/// <summary>
	/// Invitee serial numbers as passed to Show; the Count sets the room size and the whole list is
	/// sent in the matching request.
	/// </summary>
	private List<uint>			listUserSN;
	/// <summary>
	/// Seconds spent in WAIT while the cached room is not frozen, compared against the 35 second
	/// limit in FixedUpdate.
	/// </summary>
	float						fWaitingTime;
	/// <summary>
	/// Set as soon as requestSend_LeaveLobby runs, so FixedUpdate's timeout does not start another
	/// cancel.
	/// </summary>
	private bool				bRequestedLeaveLobby;
	/// <summary>
	/// Set when the game start notice arrives; OnDestroy then leaves MultiplayActive on for the
	/// stage.
	/// </summary>
	private bool				bStarted;
	/// <summary>
	/// Keeps the empty-room cancel popup from opening twice across the frozen and entered-room
	/// notices.
	/// </summary>
	private bool				bCancelPopupOpend;
	////////////////////////////////////////////////////////////////////////////////
	public GUIGlobalMultiChallengeRequest()
	{
	}
	
	/// <summary>
	/// 여러명의 사용자에게 멀티 초대 요청을 보내는 창
	/// </summary>
	public static GUIGlobalMultiChallengeRequest Show(CloseDialog_End deleClose, List<string> objs, List<uint> userSN)
	{
		GUIGlobalMultiChallengeRequest script = null;
        
		// Only one window may exist: if a GameObject with this name is already found, Show returns
		// null and the caller gets no window.
		GameObject	go = GameObject.Find("multiChallengeRequestGO");
		if (go != null)
		{
			return null;
		}
		
		go = new GameObject("multiChallengeRequestGO");
		script = go.AddComponent<GUIGlobalMultiChallengeRequest>();	
		// UI is built before values are set, so the icon highlighted in Init_UIs comes from the
		// field's default league value.
		script.Init_UIs();
		script.Init_Values();
		script.deleClose_End = deleClose;		
		script.SetUserNames(objs);		
		script.listUserSN = userSN;
		
		// The same key is removed in OnDestroy.
		InputControl.shared.ADD_DelegateMethod(script.TouchBegin, null, null, -69992);
		
		return script;
	}
	
	protected override void Awake() {

		base.Awake();
		// Marks multiplay as active while the window lives; OnDestroy clears it again unless a
		// game started.
		MultiplayData.shared.MultiplayActive = true;
	}
	
	/************************************************************************/
	/* 텍스트 관련                                                              */
	/************************************************************************/
	private void SetUserNames(List<string> names) {
		listUserNames = names;
	}
	
	private void SetTextChallengeLeagueNotice() {
		
		string userNames = null;
		// Joins the invitee names with comma separators, e.g. ["A", "B", "C"] gives "A, B, C"; an
		// empty list leaves the string null.
		for (int i = 0; i < listUserNames.Count; i++) {
			userNames += listUserNames[i];
			if (i+1 < listUserNames.Count) {
				userNames += ", ";
			}
		}

		// The joined names fill placeholder 0 of the table string.
		txtLeagueNotice.textMesh.SetText(BF2Table.shared.GetElement_STRING(403060190u).AppendFormat(0, userNames));
	}
	
	private void SetTextChallengeDefaultNotice() {

		txtLeagueNotice.textMesh.SetText(BF2Table.shared.GetElement_STRING(403060180u).GetString());
	}
	
	
	/************************************************************************/
	/* UI 초기화 관련                                                           */
	/************************************************************************/
	private void Init_UIs() {

		playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		playObjectRootPanel.SetPosition(-GUIMainMenuCustum.shared.GetWorldPosition() + BF2Screen.center);
		
		// 화면을 덮는 판넬 생성		
		PlayObjectPanel panel = PlayObjectPanel.CreatePanel(playObjectRootPanel);
		panel.SetPosition(-BF2Screen.center);		
		sprGrayMask = SpritePlay.CreateEntireImage(panel);
		// Half-transparent black over the whole screen dims the scene behind the window.
		sprGrayMask.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.5f));
		sprGrayMask.SetPosition(480, 320);
		
		
		// 멀티 채팅 알림 창 불러오기
		aniMultiChallengeWindow = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "MULTI_CHALLENG_WINDOW/MULTI_CHALLENGE_WINDOW.ANI", 0);
		aniMultiChallengeWindow.SetPosition(BF2Screen.center);
		// When the opening animation finishes, SetMultiChallengeDefaultWindow switches to the next
		// animation.
		aniMultiChallengeWindow.playEndDelegate = SetMultiChallengeDefaultWindow;
		
		
		// Panel 생성
		PlayObjectPanel panelElements = PlayObjectPanel.CreatePanel(panel);
		panelElements.SetPosition(BF2Screen.center);
		
		
		// OK, NO 버튼
		sprChallengeOK = GUIHelperClass.CreateButton(panelElements, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010);
		sprChallengeOK.SetPosition(-116, 116);
		sprChallengeOK.SetScale(0.8f);
		
		sprChallengeNO = GUIHelperClass.CreateButton(panelElements, enGUI_GLOBAL_DIALOG_BTN.NO, 401010020);
		sprChallengeNO.SetPosition(116, 116);
		sprChallengeNO.SetScale(0.8f);
		
		
		// 리그 이미지
		for (int i = 0; i < 3; i++) {
		
			sprLeagueImage[i] = SpritePlay.CreateSpritePlay(panelElements, BF2FilePath.BUILTIN_UI_SPLIT + "MULTI_LOBBY/MULTI_LEAGUE_ICON.ISP", i*2);
			sprLeagueImage[i].SetPosition(-100 + i*100, 20);
		}
		// Highlights the current selection with the icon's odd motion, as described at
		// sprLeagueImage.
		sprLeagueImage[(int)selectedMultiLeagueType].SetMotion((int)selectedMultiLeagueType*2 + 1);
		
		
		// 안내 문구
		txtLeagueNotice = SETextMesh_Play.CreateTextMeshPlay(panelElements, 403060180);
		txtLeagueNotice.SetCenterAlignment();
		txtLeagueNotice.SetPosition(0, 66);
		PlayObjectTransitionColor.CreateTransitionFadeIn(panelElements, 0.25f);
		
		
		playObjectRootPanel.UpdateAnimationRecursively();
	}
	
	private void Init_Values() {
	
		currentChallengeState = CHALLENGE_STATE.START;
		selectedMultiLeagueType = enMULTI_LEAGUE.AMA;
	}
	
	
	/************************************************************************/
	/* 터치 이벤트 관련                                                         */
	/************************************************************************/
	private bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {

		// 요청 보내기 전
		if (currentChallengeState == CHALLENGE_STATE.START) {

			// OK 버튼 터치
			if (sprChallengeOK.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())) {
				
				// Starts the lobby, room and matching chain; once the state is WAIT, the NO button
				// and league icons are no longer tested.
				ProcessChallengeOK();
				
				return true;
			}
			
			// NO 버튼 터치
			if (sprChallengeNO.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())) {
			
				// NO leaves without any server request: the shrink transition ends in
				// deleTransitionEnd, which destroys the window.
				PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 1.0f, 1000, deleTransitionEnd);
				return true;
			}

			// 리그 이미지 터치
			for (int i = 0; i < 3; i++) {
			
				if (sprLeagueImage[i].checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())) {
				
					SelectMultiLeague((enMULTI_LEAGUE)i);
					return true;				
				} 
			}
		}
		// 방 생성 후 유저 대기 상태
		else if (currentChallengeState == CHALLENGE_STATE.WAIT) {
		
			// Cancel works only while the button is fully opaque; the frozen-room handler sets its
			// alpha to 0.99 and fades it out, which turns this branch off.
			if (sprChallengeOK.aniColor.a == 1 && sprChallengeOK.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())) {
			
				// 방 나가기 팝업
				ProcessChallengeCancel();
				return true;
			}
		}

		// Returns true on every path, including touches that hit no button.
		return true;
	}
	
	/// <summary>
	/// Refuses PRO or STAR until the matching stage has been cleared at least once, showing a
	/// notice and keeping the previous choice; otherwise it resets every icon to unselected and
	/// highlights the new one, e.g. index 1 gets motion 3.
	/// </summary>
	private void SelectMultiLeague(enMULTI_LEAGUE multiLeagueType) {

		if (multiLeagueType == enMULTI_LEAGUE.PRO) {

			if (UserStageInfo.shared.GetStageInfo(301010040).clearCount == 0) {
				
				GUIGlobalDialog.Create_Confirm(null).Show(403020320);
				return;
			}
		} else if (multiLeagueType == enMULTI_LEAGUE.STAR) {
			
			if (UserStageInfo.shared.GetStageInfo(301010070).clearCount == 0) {

				GUIGlobalDialog.Create_Confirm(null).Show(403020330);
				return;
			}
		}
		
		selectedMultiLeagueType = multiLeagueType;
		for (int i = 0; i < 3; i++) {
		
			sprLeagueImage[i].SetMotion(i*2);
		}
		sprLeagueImage[(int)selectedMultiLeagueType].SetMotion((int)selectedMultiLeagueType*2 + 1);
	}
	
	/************************************************************************/
	/*  애니메이션 이벤트 관련                                                       */
	/************************************************************************/
	private void SetMultiChallengeDefaultWindow(PlayObjectBase obj) {

		// Switches to animation 1 once the opening animation has played; clearing bEndAnimation
		// lets it run again.
		aniMultiChallengeWindow.SetAnimation(1);
		aniMultiChallengeWindow.bEndAnimation = false;
		aniMultiChallengeWindow.SetMaxLoopCnt(0);
	}
	
	
	
	/************************************************************************/
	/* 초대 요청 관련                                                           */
	/************************************************************************/
	private void ProcessChallengeOK() {
	
		// Puts the window into waiting mode: NO disappears, and OK is centered and relabeled with
		// the NO button's text, because in WAIT it acts as the cancel button.
		sprChallengeNO.InActive();
				
		sprChallengeOK.SetPosition(0, 116);
		sprChallengeOK.GetTextMesh_Play().textMesh.SetText(BF2Table.shared.GetElement_STRING(401010020).GetString());

		
		// 서버에 조인 로비 요청		
		Request(requestSend_JoinLobby);
	}
	
	/// <summary>
	/// Called through the inherited Request with the connection state. When connected, it marks
	/// JOIN_LOBBY as awaited and sends the request; otherwise it shows a popup whose confirm runs
	/// ProcessChallengeCancel.
	/// </summary>
	private bool requestSend_JoinLobby(bool bConnect) {

		if (bConnect) {
			
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.JOIN_LOBBY);
			BFProxyServer.shared.Server.JoinLobby();
			
			return true;
		} else {
		
			GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
			return false;			
		}
	}
	
	/// <summary>
	/// Returns true so it can serve as a dialog confirm callback; the leave request goes through
	/// the inherited RequestIfLogin.
	/// </summary>
	private bool ProcessChallengeCancel() {
	
		RequestIfLogin(requestSend_LeaveLobby);
		return true;
	}
	
	private bool requestSend_LeaveLobby(bool bConnect) {

		// Set before the connection check, so the timeout also stays off when no leave request can
		// be sent.
		bRequestedLeaveLobby = true;
		if (bConnect) {
			
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.LEAVE_LOBBY);
			BFProxyServer.shared.Server.LeaveLobby();			
			return true;
		} else {
		
			// Without a connection there is no LEAVE_LOBBY reply to wait for, so the window closes
			// directly.
			PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 1.0f, 1000, deleTransitionEnd);
			return false;			
		}
	}
	
	
	private void deleTransitionEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	
		// Unity defers Destroy to the end of the frame, so the close callback below still runs
		// while this component is alive.
		Destroy(gameObject);
		
		if (deleClose_End != null) {
			deleClose_End();
		}
	}
	
	
	// 철수 멘트 FadeOut 종료 이벤트
	private void PlayObjectTransitionEndDelegate_TextToggle_ToFrozen(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {

		// 수락대기 문구로 변경
		txtLeagueNotice.textMesh.SetTable(403060210);
		// Moves the text up once the waiting message replaces the invitee list.
		txtLeagueNotice.SetPosition(0, 36);
		PlayObjectTransitionColor.CreateTransitionFadeIn(txtLeagueNotice, 0.2f);
	}


	void FixedUpdate() {
	
		// The timer runs only in WAIT and only while the cached room exists and is not frozen.
		if (currentChallengeState == CHALLENGE_STATE.WAIT && BFProxyServer.shared.CachedMultiRoom != null) {
		
		    if (BFProxyServer.shared.CachedMultiRoom.IsFrozen == false) {
		
		        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this adds up
		        // physics-step time.
		        fWaitingTime += Time.deltaTime;
		        // At 35 seconds the window leaves the lobby and shows a timeout notice.
		        if (fWaitingTime >= 35.0f && bRequestedLeaveLobby == false) {
		
		            ProcessChallengeCancel();
		            GUIGlobalDialog.Create_Confirm(null).Show(403060240);
		        }
		    }
		}
	}


	/************************************************************************/
	/*  MULTI 서버 메시지 핸들러                                                 */
	/************************************************************************/
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		// The base handler runs first for every code, before this window reacts.
		base.ServerEventHandler(code, retCode, param1, param2);

        switch (code)
        {
			case NOTIFY_EVENT_CODE.NOTIFY_ROOM_FROZEN:
				
				// 방이 얼었는데 상대방 2명이 모두 없으면 방 배정이 현재 실패하고 있으니 
				// 방에서 나가서 다시 배정을
				if (BFProxyServer.shared.CachedMultiRoom.Oppos.Count == 0)
				{
					// A frozen room with no opponents means matching failed; the popup's confirm
					// leaves the lobby.
					if (bCancelPopupOpend == false) {
						
						GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(403060220);
					}					
					bCancelPopupOpend = true;
				}
				else {

					// Fades out the invitee text; its end callback swaps in the waiting message.
					PlayObjectTransitionColor.CreateTransitionFadeOut(txtLeagueNotice, 0.2f, PlayObjectTransitionEndDelegate_TextToggle_ToFrozen);


					SESoundManager.shared.PlayClip(enSoundType.ETC, 7);

					PlayObjectTransitionColor.CreateTransitionFadeOut(sprChallengeOK, 0.2f);

					// An alpha below 1 makes TouchBegin ignore the cancel button from here on.
					sprChallengeOK.SetColor(new Color(1,1,1,0.99f));

					foreach (SpritePlay sp in sprLeagueImage) {

						PlayObjectTransitionColor.CreateTransitionFadeOut(sp, 0.2f);
					}
				}
				break;
            case NOTIFY_EVENT_CODE.NOTIFY_GAME_STARTED:

				// Copies the room's map and the last played angler and mode into StageManager
				// before preparing the stage scene assets.
				StageManager.stageID = BFProxyServer.shared.CachedMultiRoom.MapCode;
				StageManager.s_angler = UserProfileInfo.shared.lastPlayedAngler;
				StageManager.s_playMode = UserProfileInfo.shared.lastPlayedMode;
				
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, true);
				
				bStarted = true;
                break;

            case NOTIFY_EVENT_CODE.REQUEST_MATCHING:

				// Replies that arrive when none was expected are ignored; JOIN_LOBBY and MAKE_ROOM
				// use the same guard.
				if (bWaitingResponse == false) {
					break;
				}
				
				bWaitingResponse = false;
                if (retCode == 0) {

					SetTextChallengeLeagueNotice();
					// Switching to WAIT starts the timeout in FixedUpdate and changes what
					// TouchBegin accepts.
					currentChallengeState = CHALLENGE_STATE.WAIT;
                }
                else
                {
					// 방 나가기 팝업
					GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
                }
				break;

            case NOTIFY_EVENT_CODE.JOIN_LOBBY:
            
				if (bWaitingResponse == false) {
					break;
				}
				
				bWaitingResponse = false;
                if (retCode == 0)
                {
                	// The flag is raised again before the next request so that its reply passes
                	// the guard.
                	bWaitingResponse = true;
                    GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.MAKE_ROOM);
                    // Room size counts the invitees plus the player, e.g. two serial numbers give
                    // a room of 3.
                    BFProxyServer.shared.Server.MakeRoom((byte)selectedMultiLeagueType, 0, (byte)(listUserSN.Count+1));
                }
                else
                {
					GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
				}
                break;

            case NOTIFY_EVENT_CODE.MAKE_ROOM:
            
				if (bWaitingResponse == false) {
					break;
				}
				
				bWaitingResponse = false;
                if (retCode == 0)
                {
				    bWaitingResponse = true;
                    GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.REQUEST_MATCHING);
                    BFProxyServer.shared.Server.RequestMatching(listUserSN);
                }
                else
                {
					GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
                }
                break;

            case NOTIFY_EVENT_CODE.LEAVE_LOBBY:

				// 창 닫기
				PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 1.0f, 1000, deleTransitionEnd);
				
                break;
			
			case NOTIFY_EVENT_CODE.NOTIFY_OPPO_ENTERED_ROOM:
				
				// 내 방이 얼어있고, 상대방이 둘 다 나간 경우 방 나가기
				if (BFProxyServer.shared.CachedMultiRoom.IsFrozen == true && BFProxyServer.shared.CachedMultiRoom.Oppos.Count == 0)
				{
					if (bCancelPopupOpend == false) {
						
						GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(403060220);
					}
					bCancelPopupOpend = true;
				}
				
				break;

			case NOTIFY_EVENT_CODE.NOTIFY_USER_LEFT_LOBBY:
                
				GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(403060220);

                break;
            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
				
				if (bWaitingResponse == true) {
					
					// Delegate equality compares target and method, so this checks whether the
					// last request sent was the leave-lobby one; if so the window just closes,
					// while any other pending request gets the leave popup.
					if (delegateSendPacket_Called == new DoSendPacketDelegate(requestSend_LeaveLobby)) {
					
						// 창닫기
						PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 1.0f, 1000, deleTransitionEnd);
					} else {

						// 방 나가기 팝업
						GUIGlobalDialog.Create_Confirm(ProcessChallengeCancel).Show(401060410);
					}
				}
				// Cleared in every case, so replies that arrive after a disconnect are ignored.
				bWaitingResponse = false;
                break;
        }
	}
	
	protected override void OnDestroy()
	{
		// Nothing is cleaned up when the application is quitting.
		if (BF2Global.bOnApplicationQuit == true)
		{
			return;
		}
		
		base.OnDestroy();

		if (playObjectRootPanel != null) {
			playObjectRootPanel.Destroy();
		}
		
		// Keeps multiplay active only when the stage is starting.
		if (bStarted == false && MultiplayData.shared != null) {
			MultiplayData.shared.MultiplayActive = false;
		}
		
		deleClose_End = null;
		InputControl.shared.DEL_DelegateMethod(-69992);
	}
}
