/*
 * Tracks the players of the current multiplayer room and reacts to server notifications about it.
 * ServerEventHandler receives every event: incoming friend match requests are recorded even when
 * multiplay is inactive, while all other events are handled only while MultiplayActive is true.
 * Room membership is rebuilt into dicUsers, keyed by user serial number, through
 * UpdateMultiUserFromServer, and each user's regame flag is kept through SetRegame. Several events
 * only raise flags (bNOTIFY_USER_LEFT_LOBBY, bNOTIFY_GAME_CLOSED), and FixedUpdate turns them into
 * dialogs or the result screen once the UI is in a suitable state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElmeMex.Game.BigFish2;

/// <summary>
/// NONE is -1, so FREEFORALL starts at 0 and END comes out as 6, the count of entries from
/// FREEFORALL to MAIN_CUSTOM.
/// </summary>
public enum enMULTI_ACCESS_TYPE {
    NONE = -1,
    FREEFORALL,
    VERSUS,
    TOURNAMENT,
    LEAGUE,
    FRIEND,
    MAIN_CUSTOM,

    END
}

/// <summary>
/// The first five values equal their enMULTI_ACCESS_TYPE counterparts, so casting between the enums
/// keeps them; STORY continues at 5, the same number as MAIN_CUSTOM, and MINIGAME is 6.
/// </summary>
public enum enMULTI_MATCH_TYPE {
    FREEFORALL = enMULTI_ACCESS_TYPE.FREEFORALL,
    VERSUS = enMULTI_ACCESS_TYPE.VERSUS,
    TOURNAMENT = enMULTI_ACCESS_TYPE.TOURNAMENT,
    LEAGUE = enMULTI_ACCESS_TYPE.LEAGUE,
    FRIEND = enMULTI_ACCESS_TYPE.FRIEND,

    STORY,
    MINIGAME,

    END
}

public class MultiplayData : BFPacketHandler {
    protected bool bMultiplayActive;

    /// <summary>
    /// Keyed by UserSN and rebuilt from the cached room by UpdateMultiUserFromServer, often after a
    /// full Clear.
    /// </summary>
    protected internal Dictionary<uint, MultiplayUser> dicUsers = new Dictionary<uint, MultiplayUser>();
    /// <summary>
    /// Filled from param2 of NOTIFY_GAME_CLOSED.
    /// </summary>
    protected internal List<MultiGameResult> listMultiGameResult;

    // 모두 준비가 되었는지 체크한다.
    protected bool bStarted;
    /// <summary>
    /// Raised together with bNOTIFY_USER_LEFT_LOBBY, but FixedUpdate never clears it; only the
    /// MultiplayActive setter resets it.
    /// </summary>
    public bool bNOTIFY_USER_LEFT_LOBBY_RECIVED;
    public bool bNOTIFY_USER_LEFT_LOBBY;
    public bool bNOTIFY_GAME_CLOSED;

    public static enMULTI_ACCESS_TYPE accessType;
    public static enMULTI_MATCH_TYPE matchType = enMULTI_MATCH_TYPE.FREEFORALL;

    /// <summary>
    /// A pending incoming match request, filled by RequestMatching and consumed by
    /// CheckRequestMatchingAndShow.
    /// </summary>
    public bool bNOTIFY_REQUESTED_MATCHING;
    public uint userSN_Requested_Matching;
    public string userName_Requested_Matching;
    public DateTime dateRequested_Matching;

    /// <summary>
    /// Hides the base class's shared; set in Awake and cleared in OnDestroy unless the application
    /// is quitting.
    /// </summary>
    public new static MultiplayData shared = null;

    public bool MultiplayActive {
        get {
            return bMultiplayActive;
        }
        set {
            // Any change of state drops pending notices so a new session starts clean; the value
            // also goes to the component's enabled flag, and Unity stops calling FixedUpdate while
            // it is false.
            bNOTIFY_GAME_CLOSED = false;
            bNOTIFY_USER_LEFT_LOBBY = false;
            bNOTIFY_USER_LEFT_LOBBY_RECIVED = false;
                        bMultiplayActive = enabled = value;
        }
    }

	protected internal uint fishing_bonus;
	protected internal uint fishing_controlPoint;

    protected override void Awake() {
        base.Awake();
        shared = this;
    }

    /// <summary>
    /// Returns null while the local player's serial number is not yet in dicUsers, for example
    /// before UpdateMultiUserFromServer has run.
    /// </summary>
    public MultiplayUser GetMyUser() {
        if (dicUsers.ContainsKey(BFProxyServer.shared.Server.Me.UserSN)) {
            return dicUsers[BFProxyServer.shared.Server.Me.UserSN];
        }
        return null;
    }

    public void RequestRegame() {
        Request(RequestSend_Regame);
    }

    /// <summary>
    /// Called back by Request with the connection state; only when connected is the cached room
    /// marked ready, and the server's answer arrives later as a SET_READY event.
    /// </summary>
    bool RequestSend_Regame(bool bConnect) {
        if (bConnect) {
            BFProxyServer.shared.CachedMultiRoom.SetReady(true);
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Users are matched by nickname, not serial, so every entry with that nickname is updated and
    /// its result-screen row refreshed.
    /// </summary>
    public void SetRegame(string strNickName, bool bRegame) {

        // Taken before any flag changes, so firstRegameTryUser is written only while nobody is
        // flagged: if A sets regame at count 0, A is recorded; if B follows at count 1, A stays.
        int prevGameUserCount = this.GetRegameUserCount();

        foreach (var user in dicUsers.Values) {
            if (user.serverUserInfo.Nickname.Equals(strNickName)) {
                user.bRegame = bRegame;

                // It is valid only when 1st regame try is happen.
                if( prevGameUserCount == 0 ) {
                    this.firstRegameTryUser = user.serverUserInfo.Nickname;
                }

                if (GUIStageMultiResult.shared != null && GUIStageMultiResult.shared.userDetails != null) {
                    foreach (var userDetail in GUIStageMultiResult.shared.userDetails) {
                        if (userDetail.multiUser == user) {
                            userDetail.SetRegame(bRegame);
                        }
                    }
                }
            }
        }
        if (GUIMultiplayMultiResultAction_ShowButton.shared != null) {
            GUIMultiplayMultiResultAction_ShowButton.shared.UpdateChallengeMsg();
        }
    }

    /// <summary>
    /// Stays empty until the first SetRegame call made while no user has the regame flag.
    /// </summary>
    protected internal string firstRegameTryUser = string.Empty;
    
    public int GetRegameUserCount() {
        int count = 0;
        foreach (var user in dicUsers.Values) {
            if (user.bRegame) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns without changes if no room is cached.
    /// </summary>
    public void UpdateMultiUserFromServer() {
		if(BFProxyServer.shared.CachedMultiRoom == null){
			return;
		}
        var room = BFProxyServer.shared.CachedMultiRoom;
        var serverUsers = room.Oppos;


        // The local user is appended so a single pass over serverUsers covers everyone in the
        // room.
        serverUsers.Add(room.User);

        // '나간사람'을 지운다.
        var removeList = new List<MultiplayUser>();
        // Entries whose serverUserInfo no longer matches any server user (compared with ==) have
        // left the room.
        foreach (var m in dicUsers.Values) {
            bool bFind = false;
            foreach (var s in serverUsers) {
                if (m.serverUserInfo == s) {
                    bFind = true;
                }
            }

            if (!bFind) {
                // While a game-closed notice is pending the leaver is left unmarked; otherwise,
                // before the game starts the entry is dropped, and after it starts the entry stays
                // and only its GUI shows offline so result rows remain.
                if (!bNOTIFY_GAME_CLOSED) {
                    m.bOffline = true;
                    
                    if (!room.IsGameStarted) {
                        removeList.Add(m);
                    } else {
                        var gui = GUIStageMultiUserInfo.shared.GetGUIMultiUser(m.serverUserInfo.Nickname);
                        if (gui != null) {
                            gui.SetOffline();
                        }
                    }
                }

                // The leaver's regame flag is cleared in every case.
                this.SetRegame(m.serverUserInfo.Nickname, false);
            }
        }
        // Removal happens after the loop because changing a Dictionary while enumerating it
        // throws.
        foreach (var m in removeList) {
            dicUsers.Remove(m.serverUserInfo.UserSN);
        }

        // 서버에서 받은 정보를 등록한다.
        foreach (var s in serverUsers) {
            // Existing entries keep their MultiplayUser objects and regame flags; only unknown
            // serials get new entries.
            if (!dicUsers.ContainsKey(s.UserSN)) {
                dicUsers.Add(s.UserSN, new MultiplayUser(s));
            }
        }
    }

    void FixedUpdate() {

        // 멀티 상황에서 도감이나 도전자 이동중,AquariumEdit 이동중 상대가 나갔을때 뜨는 다이얼로그를 무시한다.
        if( true == this.bNOTIFY_USER_LEFT_LOBBY
            && null != BF2Global.shared.GetCurrentGUICustum() 
            && null == LoadingManager.shared 
            && false == SEEntireFade.Shared().gameObject.activeSelf ) {
            // 로딩아이콘이 등장하지 않는 화면 전환중에만 다이얼로그를 띄운다.

            if (bNOTIFY_USER_LEFT_LOBBY) {
                // The flag is cleared before acting so the dialog or fade runs once per notice.
                bNOTIFY_USER_LEFT_LOBBY = false;
                // On the world map the dialog always appears; in a stage it appears only if the
                // result screen is hidden and no game-closed notice is pending, otherwise restart
                // and challenge text fade to transparent and exit fades to opaque over 0.5
                // seconds.
                if (WorldMapManager.shared != null) {
                    GUIGlobalDialog.Create_Confirm(NOTIFY_USER_LEFT_LOBBY).Show(403060140u);
                } else if (StageManager.shared != null) {
                    if ((GUIStageMultiResult.shared.IsShow() == false) && !bNOTIFY_GAME_CLOSED) {
                        GUIGlobalDialog.Create_Confirm(NOTIFY_USER_LEFT_LOBBY).Show(403060140u);
                    } else  if( null != GUIMultiplayMultiResultAction_ShowButton.shared ) {
                        PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnRestart);
                        PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnRestart, new Color(1f, 1f, 1f, 0f), 0.5f, 0);

                        PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.textChallengeMsg);
                        PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.textChallengeMsg, new Color(1f, 1f, 1f, 0f), 0.5f, 0);

                        PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnExit);
                        PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnExit, new Color(1f, 1f, 1f, 1f), 0.5f, 0);
                    }
                }
            }
        }

        // The result screen waits until the fishing result popup has closed; the angler, fish and
        // casting effects are reset first, then the result screen is shown.
        if (bNOTIFY_GAME_CLOSED && GUIStageMultiResult.shared != null && GUIPopupFishingResult.shared != null && !GUIPopupFishingResult.shared.IsShow()) {
            bNOTIFY_GAME_CLOSED = false;
            ProAngler.shared.SetState(enANGLER_ACTION_STATE.STAND);
            SmartFish.shared.GoodBye();
            FishingSilhouetteAni.shared.gameObject.SetActive(false);
            WellMadeFishingGut.shared.gameObject.SetActive(false);
            FishingStaminaSpr.shared.gameObject.SetActive(false);
            EffectCastingTarget.shared.CastingTargetOff(true);
            GUIStageMultiResult.shared.Show();
        }
    }

    public void SetBlockingRequestMatching(bool bBlocking) {
        bBlockingRequesetMatching = bBlocking;
    }

    bool bBlockingRequesetMatching;
    /// <summary>
    /// Any of the busy conditions below only postpones the request; the flag stays set so a later
    /// call can show it.
    /// </summary>
    public void CheckRequestMatchingAndShow() {
        if (!bNOTIFY_REQUESTED_MATCHING) {
            return;
        }
        if (MultiplayActive) {
            return;
        }
        if (GUIGlobalDialog.bIsShowingDialog() || GUIGlobalWaitingServerResponse.Shared().IsWaiting() || !GUIGlobalWaitingServerResponse.Shared().IsHide() || SEEntireFade.Shared().gameObject.activeSelf) {
            return;
        }
        if (bBlockingRequesetMatching) {
            return;
        }
        if(StageManager.shared!=null){//#BADABIGFISH-89
			if(StageManager.bTournamentMode || StageManager.shared.bMinigame ){
				return;
			}
		}
        if (AquariumPlay.shared != null && AquariumEditorUI.shared != null) {
            return;
        }
        if (ShopMainManager.shared != null) {
            return;
        }
        if (MainShopCategoryUI.shared != null) {
            return;
        }
        if (GUIGlobalMultiChallenge.shared != null) {
            return;
        }

        // The age is measured from the arrival time: a request checked 31 seconds after arrival
        // gets a confirm dialog with the requester's name, one checked after 10 seconds opens the
        // challenge window; either way it is consumed.
        if ((SEDateTime.Now - dateRequested_Matching).TotalSeconds > 30) {
            bNOTIFY_REQUESTED_MATCHING = false;
            var dlg = GUIGlobalDialog.Create_Confirm();
            dlg.Show(403060230u);
            dlg.text.textMesh.SetAppendFormatInTable(0, userName_Requested_Matching);
        }else{
			GUIGlobalMultiChallenge.Show(null, userName_Requested_Matching, userSN_Requested_Matching);
			bNOTIFY_REQUESTED_MATCHING = false;
        }
    }

	/// <summary>
	/// True only while a request is pending and under 300 seconds old, e.g. 200 seconds gives true
	/// and 301 gives false, independent of the 30-second cutoff used when showing it.
	/// </summary>
	public bool GetbRequestMatchingRecently(){
        
		if (!bNOTIFY_REQUESTED_MATCHING) {
            return false;
        }
		
		TimeSpan timeSpan = SEDateTime.Now - dateRequested_Matching;

		return (timeSpan.TotalSeconds < 300) ? true : false;	
	}

    /// <summary>
    /// Overwrites any earlier pending request and also passes it to the messenger community list.
    /// </summary>
    public void RequestMatching(uint userSN, string userName) {
        // 성공했을때 서버에서 친구요청 받음 세션
        bNOTIFY_REQUESTED_MATCHING = true;

        userSN_Requested_Matching = userSN;
        userName_Requested_Matching = userName;
        dateRequested_Matching = SEDateTime.Now;

        UserMessengerCommunity.shared.AddRequestedMatching(userSN_Requested_Matching, userName_Requested_Matching);

    }

	// #P7168 [13.08.20.x_27]_[S급] 상대가 챌린지 한후 3분안에 일주일 내에 또 다시 챌린지 요청을 할 경우 재요청이 뜨지 않는 버그
	public Dictionary<uint, DateTime > dicLastValidateRequestedTime = new Dictionary<uint, DateTime >();

    protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2) {
        // The base handler runs first for every event.
        base.ServerEventHandler(code, retCode, param1, param2);

        switch (code) {
            case NOTIFY_EVENT_CODE.NOTIFY_FRIEND_REQUESTED_MATCHING:
                if (retCode == 0) {

                    // A null param2 keeps "Unknown"; a param2 that is not a string makes userName
                    // null through the as cast.
                    var userName = "Unknown";
                    if (param2 != null) {
                        userName = param2 as string;
                    }
                    RequestMatching((uint)param1, userName);
					// #P7168 [13.08.20.x_27]_[S급] 상대가 챌린지 한후 3분안에 일주일 내에 또 다시 챌린지 요청을 할 경우 재요청이 뜨지 않는 버그
					if( dicLastValidateRequestedTime.ContainsKey(userSN_Requested_Matching) ){
						// The flag set by RequestMatching is cleared again if this requester's
						// stored time is under an hour old; the messenger entry added by
						// RequestMatching remains.
						if( (SEDateTime.Now - dicLastValidateRequestedTime[userSN_Requested_Matching]).TotalHours  <  1 ){
							bNOTIFY_REQUESTED_MATCHING  = false;
						}
					}
                }
                break;
        }

        // When multiplay is inactive, any awaited response is dropped and no room events are
        // processed.
        if (!MultiplayActive) {
            bWaitingResponse = false;
            return;
        }
        switch (code) {
            // Handler
            case NOTIFY_EVENT_CODE.SET_READY:
                // 게임이 "시작"될때는 Room은 잠겨있다 (Frozen)
                // 게임이 "끝 + 재시작 요청" 하고 처음으로 돌아왔을때 Room은 열려있다 (No-Frozen). 이때 Regame이 불가능한 상황일때 에러 메시지가 나옴
                // 즉  Room.SetReady() 함수는 준비 과정과 "재시작" 2가지 과정을 위해 존재한다.
                if (bWaitingResponse) {
                    // Handled only when a ready request is awaited; in a stage, success marks the
                    // local player for regame and failure raises the left-lobby flags for
                    // FixedUpdate.
                    bWaitingResponse = false;
                    if (StageManager.shared != null) {
                        if (retCode == 0) {
                            SetRegame(GetMyUser().serverUserInfo.Nickname, true);
                        }else {
                            bNOTIFY_USER_LEFT_LOBBY = true;
                            bNOTIFY_USER_LEFT_LOBBY_RECIVED = true;
                        }
                    }
                }
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_OPPO_SET_READY:
                // param2 carries the opponent's ready state; the regame mark is applied only
                // inside a stage and only for known users.
                if ((bool)param2 && (StageManager.shared != null)) {
                    // 게임이 끝난 상태일때, 상대가 준비되면 표시해줌
                    uint userSN = (uint)param1;
                    if (dicUsers.ContainsKey(userSN)) {
                        SetRegame(dicUsers[userSN].serverUserInfo.Nickname, true);
                    }
                }
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_OPPO_PLAYED_START: {
                // 상대 유저가 미니게임 시작 (인디케이터를 벙끗 시킴)
                uint userSN = (uint)param1;
                if (!dicUsers.ContainsKey(userSN)) {
                    // Returning here skips only the rest of this handler, since nothing follows
                    // the switch.
                    return;
                }
                var user = dicUsers[userSN];
                if (GUIStageMultiUserInfo.shared != null) {
                    var gui = GUIStageMultiUserInfo.shared.GetGUIMultiUser(user.serverUserInfo.Nickname);
                    if (gui != null) {
                        gui.SetIndicator(enMULTI_USER_INDICATOR.FISHING);
                    }
                }
                break;
            }

            case NOTIFY_EVENT_CODE.PLAY_MULTI_END:
                if (GUIStageMultiUserInfo.shared != null) {
                    GUIStageMultiUserInfo.shared.UpdateGauge();
                }
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_OPPO_PLAYED_END: {
                // 상대가 낚시 또는 미니게임로 끝냈음
                if (GUIStageMultiUserInfo.shared != null) {
                    GUIStageMultiUserInfo.shared.UpdateGauge();

                    uint userSN = (uint)param1;
                    MultiPlayResult result = (MultiPlayResult)param2;
                    if (!dicUsers.ContainsKey(userSN)) {
                        return;
                    }
                    var user = dicUsers[userSN];
                    var gui = GUIStageMultiUserInfo.shared.GetGUIMultiUser(user.serverUserInfo.Nickname);
                    if (gui != null) {
                        // A failed result marks the opponent as missing; any other result clears
                        // the indicator.
                        if (result.IsFailed) {
                            gui.SetIndicator(enMULTI_USER_INDICATOR.MISSING);
                        } else {
                            gui.SetIndicator(enMULTI_USER_INDICATOR.NONE);
                        }
                    }
                }
                break;
            }
            case NOTIFY_EVENT_CODE.NOTIFY_GAME_CLOSED:
                bStarted = false;
                // Only flags are set here; FixedUpdate shows the result screen once the fishing
                // popup is hidden.
                bNOTIFY_GAME_CLOSED = true;

                listMultiGameResult =(List<MultiGameResult>) param2;
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_ROOM_FROZEN:
                if (StageManager.shared == null) {
                    // Outside a stage the local client answers a frozen room by sending ready
                    // itself.
                    BFProxyServer.shared.Server.SetReady(true);
                }
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_USER_ENTERED_ROOM:
                // 상대가 들어옴

                dicUsers.Clear();
                shared.UpdateMultiUserFromServer();
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_OPPO_ENTERED_ROOM:
                // 상대가 들어옴

                shared.UpdateMultiUserFromServer();

                // room 이 Frozen 이 되는 것은 게임 종료 시점 이다.
                // 아래 처리 과정은 게임이 종료된 시점에 상대가 나갔음을 알리는 처리이다.
                if (BFProxyServer.shared.CachedMultiRoom.IsFrozen && BFProxyServer.shared.CachedMultiRoom.Oppos.Count == 0) {
                    // 게임이 끝남. 이때 상대방이 게임을 나갔으면, 다시 시작 하기 전에 상대방이 나갔다고 표시해줌.
                    if ( WorldMapManager.shared != null ) {
                        BFProxyServer.shared.Server.ExitRoom();
                        GUIGlobalDialog.Create_Confirm().Show(403060130u);
                    }else if (GetMyUser().bRegame) {
                        // 게임을 여러판("다시하기") 했으면 상대가 떠나도 끝판을 본다.
						PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnRestart);
	                    PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnRestart, new Color(1f,1f,1f,0f),0.5f,0);
	                    
						PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.textChallengeMsg);
	                    PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.textChallengeMsg, new Color(1f,1f,1f,0f),0.5f,0);
	                    
						PlayObjectTransitionManager.shared.Remove(GUIStageMultiResult.shared.btnExit);
	                    PlayObjectTransitionColor.CreateTransition(GUIStageMultiResult.shared.btnExit, new Color(1f,1f,1f,1f),0.5f,0);

						BFProxyServer.shared.Server.LeaveLobby();
						
						GUIGlobalDialog.Create_Confirm().Show(403060150u);
                    } else if (bStarted) {
                        BFProxyServer.shared.Server.LeaveLobby();
                        GUIGlobalDialog.Create_Confirm(NOTIFY_USER_LEFT_LOBBY).Show(403060130u);

                    } else {
                        // 결과 화면만 보여주고 나가도 되므로 표시하지 않아도 됨
                    }
                }
                break;

            case NOTIFY_EVENT_CODE.EXIT_ROOM:
                // 미니게임 중 상대가 통신 끊김으로 나감
                dicUsers.Clear();
                shared.UpdateMultiUserFromServer();
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_USER_LEFT_LOBBY:
                // 상대가 나가서 타이틀로 돌아가야 함
                bNOTIFY_USER_LEFT_LOBBY = true;
                bNOTIFY_USER_LEFT_LOBBY_RECIVED = true;
                break;

            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                // The left-lobby flags are raised only if the client is no longer joined to a
                // lobby.
                if (!BFProxyServer.shared.Server.IsJoinedLobby) {
                    bNOTIFY_USER_LEFT_LOBBY = true;
                    bNOTIFY_USER_LEFT_LOBBY_RECIVED = true;
                }
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_ROOM_TIMEOUT:
                // 시간이 지나서 쇼타임
                if (EffectSpecial.shared != null) {
                    EffectSpecial.shared.ShowShowTime_Multi();
                }
                break;

            case NOTIFY_EVENT_CODE.NOTIFY_GAME_STARTED:
                // 멀티가 시작되면 Stage 에셋 번들을 준비 하도록 한다.
                
                bStarted = true;

                // 게임이 처음 시작되었을 때, 플레이 유저 앞 인디케이션 뜨는 하는 현상 처리
                if (StageManager.shared != null) {
                    // Rebuilding here gives every user a fresh MultiplayUser when a game starts,
                    // before the stage asset bundle is checked.
                    dicUsers.Clear();
                    UpdateMultiUserFromServer();
						BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.STAGE, true);
                }
                break;
        }
    }

    /// <summary>
    /// Confirm-dialog callback: turning MultiplayActive off also disables this component and clears
    /// its notices before the title scene loads.
    /// </summary>
    bool NOTIFY_USER_LEFT_LOBBY() {
        MultiplayActive = false;
        LoadingManager.bGoDirectToMulti = true;
        BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE);
        return true;
    }

    protected override void OnDestroy() {
        // When the application is quitting, neither the base teardown runs nor is shared cleared.
        if (BF2Global.bOnApplicationQuit) {
            return;
        }
        base.OnDestroy();
        shared = null;
    }
}
