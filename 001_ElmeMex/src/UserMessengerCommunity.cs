/*
 * Keeps the player's local messenger inbox, friend list, weekly aquarium ranking and the read
 * state of GLS notices, fills them from server replies, and saves them per account in an encrypted
 * file. Public request methods store a callback or an argument in a field and pass a sender
 * delegate to the inherited Request helpers. The reply arrives through ServerEventHandler, which
 * updates the lists and calls the stored callback. Server notices, gifts and matching requests are
 * merged into listMessageData newest first, with duplicates found by sn, and most changes end in
 * SaveToLocal. Awake must run Init before LoadFromLocal, because Load appends to the lists rather
 * than replacing them.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;
using System;

using ElmeMex.Game.BigFish2;
using CyleDor.Ranking.Prilevik;

public class UserMessengerCommunity : BFPacketHandler 
{
    /// <summary>
    /// Friend entries for the UI; a successful GET_FRIEND_LIST reply replaces them all, and they
    /// are saved with the rest of the state.
    /// </summary>
    public List<UserFriendListData> listFriendListData = new List<UserFriendListData>();
    /// <summary>
    /// Inbox kept newest first, since every insert path puts new items at index 0; entries are
    /// matched by sn per message type, and by local_sn for UI lookups.
    /// </summary>
    public List<UserMessengerData> listMessageData = new List<UserMessengerData>();
    
    /// <summary>
    /// Filled from a GET_AQUA_RANKING reply; Save never writes it, and Load reads it back only from
    /// format versions 5 to 9.
    /// </summary>
    public List<UserAquariumOfTheWeekData> listAquariumOfTheWeekData = new List<UserAquariumOfTheWeekData>();

    /// <summary>
    /// Read flag per GLS notice sn, where false means unread; IsNotOpenGLSMessage adds new keys and
    /// drops keys for notices no longer served.
    /// </summary>
    public Dictionary<uint, bool> dicGLSReadDATA = new Dictionary<uint, bool>();
    

    /// <summary>
    /// Called after the ranking list is rebuilt from a successful reply; it stays set for later
    /// replies until a new request replaces it.
    /// </summary>
    deleProcessEnd deleGetAquaRankingEnd = null;
    /// <summary>
    /// Set when the ranking request is sent; replies that arrive while it is false are ignored, and
    /// a disconnect clears it.
    /// </summary>
    bool bWaitingAquaRanking = false;
    /// <summary>
    /// Held in a field so the retry delegate resends the same nickname.
    /// </summary>
    string addFriend_NickName = null;
    /// <summary>
    /// Static, so it is shared by every instance. Once set, later friend-list events from the
    /// social network are ignored and no further AddFriends batches are sent, until a login of a
    /// player signed in to Facebook clears it.
    /// </summary>
    static public bool bQueryAddFriends = false;
    /// <summary>
    /// Number of AddFriends batches still waiting for their ADD_FRIENDS reply; reset on login and
    /// on disconnect.
    /// </summary>
    int requested_AddFriendsCount = 0;

    
    /// <summary>
    /// Static; once a friend list has loaded, Request_GetFriendList answers from the cached list
    /// unless told to fetch again.
    /// </summary>
    static public bool bGetFriendListSuccessed = false;
    /// <summary>
    /// Callback for the pending friend list request; every path that calls it also sets it to null.
    /// </summary>
    System.Action<bool> actionGetFriendListCompleted = null;
    /// <summary>
    /// Passed to both the account ID write in Save and the check in Load, so a file loads only if
    /// both use the same value.
    /// </summary>
    int encryptSeed = 19201080;
    /// <summary>
    /// Last instance to run Awake; cleared in OnDestroy except during application quit.
    /// </summary>
    static public UserMessengerCommunity shared = null;
    #region Init.
    /// <summary>
    /// Empties every container; Awake calls it before LoadFromLocal because Load appends.
    /// </summary>
    void Init()
    {
        listFriendListData.Clear();
        listMessageData.Clear();
        listAquariumOfTheWeekData.Clear();
        dicGLSReadDATA.Clear();
    }

    /// <summary>
    /// Returns the live inbox list itself for any type passed, so callers see and change the stored
    /// messages.
    /// </summary>
    public List<UserMessengerData> GetMessengerDATAs( MESSENGER_TYPE type )
    {
        return listMessageData;
    }


    #endregion
    /// <summary>
    /// Stores the callback, then hands the sender to Request, which calls it with the connection
    /// state.
    /// </summary>
    public void RequestAquariumOfTheWeekUser( deleProcessEnd deleGetAquaRankingEnd_ )
    {
        this.deleGetAquaRankingEnd = deleGetAquaRankingEnd_;
        this.Request( this.PrivateRequestAquariumOfTheWeekUser );
    }
    /// <summary>
    /// When connected, sends the ranking request with the argument 30 and sets the waiting flag so
    /// the GET_AQUA_RANKING case accepts the reply. Otherwise opens a retry dialog that calls this
    /// same method again, and returns false.
    /// </summary>
    bool PrivateRequestAquariumOfTheWeekUser( bool bConnect )
    {
        if( bConnect )
        {
            BFProxyServer.shared.Server.GetAquaRanking( 30 );
            this.bWaitingAquaRanking = true;
            return true;
        }
        this.OpenRetryDialog( new DoSendPacketDelegate( this.PrivateRequestAquariumOfTheWeekUser ) );
        return false;
    }
    /// <summary>
    /// True when any served GLS notice is unread, either because it is seen for the first time (it
    /// is then recorded as unread) or because it is stored with a false flag. Returns false
    /// unchanged if the loader is missing or failed. Example: served sns {1, 2} with stored {2:
    /// true, 3: false} adds 1 as unread, removes 3, and returns true.
    /// </summary>
    public bool IsNotOpenGLSMessage()
    {
        bool bRet = false;
        if( GLSLoader.shared == null || GLSLoader.shared.bResult == false )
            return bRet;

        GLSNotice[] datas = GLSLoader.shared.GetNotices();
        // The served sn list is used below to find stored keys whose notice is gone.
        List<uint> listDatas = new List<uint>();
        foreach( GLSNotice item in datas )
            listDatas.Add( item.sn );

        for( int count = 0; count < datas.Length; count++ )
        {
            if( this.dicGLSReadDATA.ContainsKey( datas[count].sn ) == false )
            {
                this.dicGLSReadDATA.Add( datas[count].sn, false );
                bRet = true;
            }
        }

        // Keys are collected and removed after the loop because a Dictionary cannot be changed
        // while it is being enumerated.
        List<uint> removeDatas = new List<uint>();
        foreach( KeyValuePair<uint, bool> item in dicGLSReadDATA )
        {
            if( listDatas.Contains( item.Key ) == false )
            {
                removeDatas.Add( item.Key );
            }
            else 
            {
                if( item.Value == false )
                    bRet = true;
            }
        }
        foreach( uint item in removeDatas )
            this.dicGLSReadDATA.Remove( item );
        // Saves on every call, even when nothing changed.
        SaveToLocal();
        return bRet;
    }
	// Use this for initialization
    protected override void Awake()
    {
        base.Awake();
		// Subscribed here and removed in OnDestroy, except when OnDestroy runs during application
		// quit.
		FacebookManager.requestFriendListCompleteEvent += AndroidFacebook_RequestFriendListCompleteEvent;

        shared = this;

        Init();

        // Must follow Init, because Load adds to the lists without clearing them.
        LoadFromLocal();
    }

    /// <summary>
    /// Counts inbox messages of every type whose bRead is false.
    /// </summary>
    public int GetNonReadMessageCount()
    {
        int retValue = 0;

            foreach (UserMessengerData data in listMessageData)
            {
                if (data.bRead == false)
                    retValue++;
            }


        return retValue;
    }

    public void AddFriend( string addFriend_NickName_ )
    {
        addFriend_NickName = addFriend_NickName_;
        Request( this.reqeustSend_AddFriend );
    }
    /// <summary>
    /// When connected, registers a wait for ADD_FRIEND_WITH_NICKNAME and sends the nickname stored
    /// by AddFriend; otherwise opens a retry dialog that calls this method again.
    /// </summary>
    protected bool reqeustSend_AddFriend( bool bConnect )
    {
        if( bConnect )
        {
            GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.ADD_FRIEND_WITH_NICKNAME );
            BFProxyServer.shared.Server.AddFriendWithNickname( this.addFriend_NickName );
            return true;
        }

        OpenRetryDialog( new DoSendPacketDelegate( this.reqeustSend_AddFriend ) );
        return false;
    }

    /// <summary>
    /// Appends without a duplicate check and saves at once.
    /// </summary>
    public void AddFriendListContainer( UserFriendListData data )
    {
        listFriendListData.Add( data );

        SaveToLocal();
    }
    /// <summary>
    /// Inserts at the front to keep the inbox newest first, saves, and refreshes the main menu's
    /// unread count when that screen exists.
    /// </summary>
    public void AddMessageListContainer( UserMessengerData data )
    {
        listMessageData.Insert( 0, data );

        SaveToLocal();

        if( GUIMainMenuUserInfo.shared != null )
            GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
    }

	/// <summary>
	/// Sends AddFriends requests for social network friends who are neither game friends nor
	/// pending requests, in batches of at most 300 ids. Each batch raises requested_AddFriendsCount
	/// and each ADD_FRIENDS reply lowers it; a successful reply that brings it to zero fetches the
	/// friend list. Example: 650 new ids go out as 300, 300 and 50, leaving the count at 3. Skipped
	/// when already done since the last login, or when there is no player or friend group.
	/// </summary>
	void AndroidFacebook_RequestFriendListCompleteEvent ()
	{
        if( bQueryAddFriends == true )
            return;
        if( BFProxyServer.shared.Server.Me == null )
            return;
        FriendGroup myFriendGroup = BFProxyServer.shared.Server.Me.FriendGroup;
        if( myFriendGroup == null )
            return;
        List<string> ids = new List<string>();

        foreach( Facebook_FriendData item in FacebookManager.shared.dicFriendData.Values )
        {
            string id = item.id;
            bool bSearch = false;
            // is your friend?
            foreach( FriendInfo bigFishFriendData in myFriendGroup.Friends.Values )
            {
                // Exact string comparison between the game friend's user ID and the social network
                // id.
                if( bigFishFriendData.FriendUserInfo.m_userID.Equals( id ) )
                {
                        bSearch = true;
                        break;
                }
            }

            if( bSearch == false )
            {
                // 친구 요청을 했던 상태
                foreach( string serverData in myFriendGroup.RequestedFriendIDs )
                {
                    if( serverData.Equals( id ) )
                    {
                        bSearch = true;
                        break;
                    }
                }
            }

            if( bSearch == false )
            {
                // id를 추가
                ids.Add( id );

                // A full batch of 300 is sent and a new list is started for the remaining ids.
                if( ids.Count >= 300 )
                {
                    BFProxyServer.shared.Server.AddFriends( ids );
                    requested_AddFriendsCount++;
                    ids = new List<string>();
                }
            }

        }


        // Sends the remainder that did not fill a batch.
        if( ids.Count != 0 )
        {
            BFProxyServer.shared.Server.AddFriends( ids );
            requested_AddFriendsCount++;
        }

        // Set even when no ids were sent, so later friend list events are ignored until a Facebook
        // login clears it.
        bQueryAddFriends = true;
    }

    #region protocal.
    protected override void ServerEventHandler( NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2 )
    {   
        // The base handler runs first, then this class updates its own state per reply code.
        base.ServerEventHandler( code, retCode, param1, param2 );
        switch (code)
        {
            case NOTIFY_EVENT_CODE.LOGIN:
                // A new session starts with no batches pending; UpdateNotices then merges the
                // server's notices into the inbox.
                this.requested_AddFriendsCount = 0;
                this.UpdateNotices();
                // The Facebook friends of a player signed in to Facebook, asked again now that the
                // player is logged in (before it their list finds no player), so the ones the server
                // knows become game friends, once a login.
                if (retCode == 0 && SEFacebook.shared != null && SEFacebook.shared.isValidSession())
                {
                    bQueryAddFriends = false;
                    BF2FacebookHandler.shared.requestFriendList(null);
                }
                break;
            case NOTIFY_EVENT_CODE.ADD_FRIEND_WITH_NICKNAME:
                {
                    // Clears the inherited waiting flag only if it was set.
                    if( this.bWaitingResponse == false )
                        break;
                    this.bWaitingResponse = false;
                }
                break;
            case NOTIFY_EVENT_CODE.GET_FRIEND_LIST:
                // A retCode of 0 means success in every case of this handler.
                if (retCode == 0)
                {
                    // Returns without touching the list, the static flag or the pending callback.
                    if (BFProxyServer.shared.Server.Me.FriendGroup == null)
                    {
                        return;
                    }
                    // Rebuilt from the server's current friends, so friends removed on the server
                    // disappear here too.
                    this.listFriendListData.Clear();
                    foreach (FriendInfo item in BFProxyServer.shared.Server.Me.FriendGroup.Friends.Values)
                        this.listFriendListData.Add(new UserFriendListData(item));

                    // From now on Request_GetFriendList without bMustRequest answers from this
                    // list.
                    bGetFriendListSuccessed = true;
                    if (this.actionGetFriendListCompleted != null)
                    {
                        this.actionGetFriendListCompleted(true);
                        this.actionGetFriendListCompleted = null;
                    }
                }
                else
                {
                    // On failure the cached list and the static flag stay as they were.
                    if (this.actionGetFriendListCompleted != null)
                    {
                        this.actionGetFriendListCompleted(false);
                        this.actionGetFriendListCompleted = null;
                    }
                }
                break;
            case NOTIFY_EVENT_CODE.ADD_FRIENDS:
                {
                    // Each ADD_FRIENDS reply counts down one batch, whatever its result.
                    this.requested_AddFriendsCount--;

                    // Only a successful reply that brings the count to zero or below fetches the
                    // friend list; if the last reply is a failure, nothing is fetched.
                    if (retCode == 0 && this.requested_AddFriendsCount <= 0)
                    {
                        BFProxyServer.shared.Server.GetFriendList();
                    }
                }
                break;

            case NOTIFY_EVENT_CODE.GET_AQUA_RANKING:
                {
                    // Ignores ranking replies this instance did not ask for.
                    if (bWaitingAquaRanking == false)
                        break;
                    bWaitingAquaRanking = false;
                    if (retCode != 0)
                    {
                        // Error dialog shown by its text ID; the list and the callback are left
                        // unchanged.
                        GUIGlobalDialog.Create_Confirm(null).Show(401060290); // 수족관 예외 처리.
                        break;
                    }
                    // On success, param1 holds the ranking rows.
                    CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[] users = (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo[])param1;
                    this.listAquariumOfTheWeekData.Clear();
                    foreach (CyleDor.Ranking.Prilevik.Comm2Prilevik.UserRankingInfo userDATA in users)
                    {
                        UserAquariumOfTheWeekData data = new UserAquariumOfTheWeekData();
                        data.userSN = userDATA.m_userSN;
                        data.userID = userDATA.m_param1;
                        data.name = userDATA.m_nickname;
                        // The aquarium score is m_score minus m_scoreParam, and the charm score is
                        // m_scoreParam itself. Example: m_score 1500 and m_scoreParam 200 give
                        // aquariumScore 1300 and charmScore 200.
                        data.aquariumScore = (int)(userDATA.m_score - userDATA.m_scoreParam);
                        data.charmScore = (int)(userDATA.m_scoreParam);
                        data.rank = (int)userDATA.m_ranking;
                        this.listAquariumOfTheWeekData.Add(data);
                    }

                    // Called only on success; the callback stays stored for later replies.
                    if (this.deleGetAquaRankingEnd != null)
                    {
                        this.deleGetAquaRankingEnd();
                    }

                }
                break;
            case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
                {
                    // Drops the pending batches and fails any pending friend list callback so its
                    // caller is not left waiting.
                    this.requested_AddFriendsCount = 0;
                    if (this.actionGetFriendListCompleted != null)
                    {
                        this.actionGetFriendListCompleted(false);
                        this.actionGetFriendListCompleted = null;
                    }

                    if (bWaitingAquaRanking == true)
                    {
                        // Delegates compare equal when target and method match, so the retry
                        // dialog opens only when the inherited delegateSendPacket_Called refers to
                        // this instance's ranking sender.
                        if (this.delegateSendPacket_Called == new DoSendPacketDelegate(PrivateRequestAquariumOfTheWeekUser))
                            OpenRetryDialog(new DoSendPacketDelegate(PrivateRequestAquariumOfTheWeekUser));

                        bWaitingAquaRanking = false;
                    }

                    // Clears the inherited wait flag used by the nickname friend request.
                    this.bWaitingResponse = false;
                }
                break;

        }
    }
    #endregion

    protected override void OnDestroy()
    {
        // During application quit, returns before base cleanup, before clearing shared and before
        // unsubscribing.
        if (BF2Global.bOnApplicationQuit == true)
            return;
        base.OnDestroy();
        shared = null;
        FacebookManager.requestFriendListCompleteEvent -= AndroidFacebook_RequestFriendListCompleteEvent;
    }

    /// <summary>
    /// True if any unread message is of SYSTEM type, the type UpdateNotices adds.
    /// </summary>
    public bool IsNotOpenSystemMessage()
    {
        bool bRet = false;
        for( int count = 0; count < listMessageData.Count; count++ )
        {
            if( listMessageData[count].messageType == MESSENGER_MESSAGETYPE.SYSTEM &&
                listMessageData[count].bRead == false )
            {
                bRet = true;
                break;
            }
        }
        return bRet;
    }

    /// <summary>
    /// Prunes the inbox by age in whole hours. A present not yet taken is kept at any age, and a
    /// taken present goes after 168 hours (one week). Other messages go after 168 hours if read, or
    /// after 720 hours (30 days) in any case. Example: a read visitor message 200 hours old is
    /// removed, while an unread one stays until 720 hours.
    /// </summary>
    public void MessageTimeCheck()
    {
        // Runs backwards so RemoveAt does not shift entries that have not been visited yet.
        for( int count = this.listMessageData.Count-1; count >= 0; count-- )
        {
            // dateTimeTick holds a DateTime.ToBinary value, so FromBinary restores it before the
            // ticks are subtracted.
            long timeCheck = SEDateTime.Now.Ticks - DateTime.FromBinary( this.listMessageData[count].dateTimeTick ).Ticks;
            // A tick is 100 nanoseconds, so 36,000,000,000 ticks make one hour; the integer
            // division truncates to whole hours.
            timeCheck /= 36000000000;

            if( this.listMessageData[count].messageType == MESSENGER_MESSAGETYPE.PRESENT )
            {
                if( this.listMessageData[count].bTakePresentItem == false )
                    continue;

                if( timeCheck >= 168 ) // 1주일
                    this.listMessageData.RemoveAt( count );
            }
            else
            {
                if( this.listMessageData[count].bRead == true && timeCheck >= 168 ) // 1주일
                    this.listMessageData.RemoveAt( count );
                else if( timeCheck >= 720 )// 1달
                    this.listMessageData.RemoveAt( count );
            }
        }

        SaveToLocal();
    }
    #region user messenger things
    #region file

    /// <summary>
    /// Writes the body in a fixed order that Load must mirror: format version 15, modified time,
    /// the account check, friend entries, messages, GLS flags as (uint, bool) pairs, then the
    /// static last local sn. Entry writers receive no version, so they always write their current
    /// layout. Always returns true.
    /// </summary>
    public bool Save(BinaryWriter binaryWriter)
    {
        int version = 15;
        binaryWriter.Write(version);

        BF2FilePath.SaveModifiedTime(binaryWriter);
        AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);

        binaryWriter.Write(listFriendListData.Count);
        foreach (var data in listFriendListData)
        {
            data.Write(binaryWriter);
        }
        binaryWriter.Write(listMessageData.Count);
        foreach (var data in listMessageData)
        {
            data.Write(binaryWriter);
        }
        binaryWriter.Write(dicGLSReadDATA.Count);
        foreach( KeyValuePair<uint, bool> item in dicGLSReadDATA )
        {
            binaryWriter.Write(item.Key);
            binaryWriter.Write(item.Value);
        }

        // V.13 또다시 못생긴 코드를 넣습니다.
        binaryWriter.Write(UserMessengerData.local_Last_SN);

        return true;
    }

    /// <summary>
    /// Reads in Save's order and appends to the current lists. Sections depend on the stored
    /// version: the aquarium list only for 5 to 9, the GLS flags from 8, the last local sn from 13.
    /// Returns false before any entry is read if the modified time or the account check fails.
    /// </summary>
    public bool Load(SEBinaryReader binaryReader)
    {
        int version = binaryReader.ReadInt32();

        if (BF2FilePath.LoadModifiedTime(binaryReader)== false )
            return false;

        if( AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false )
            return false;

        int friendListContainer = binaryReader.ReadInt32();
        for( int index = 0; index < friendListContainer; ++index )
        {
            UserFriendListData listData = new UserFriendListData();
            listData.Load( binaryReader, version );
            this.listFriendListData.Add( listData );
        }

        // load message list container DATA
        int messageListContainer = binaryReader.ReadInt32();
        for( int index = 0; index < messageListContainer; ++index )
        {
            UserMessengerData messageData = new UserMessengerData();
            messageData.Load( binaryReader, version );
            this.listMessageData.Add( messageData );
        }

        // Data from versions 5 to 9 must be read to keep the stream aligned; it fills
        // listAquariumOfTheWeekData until the next ranking reply replaces it.
        if( version >= 5 && version <= 9 )
        {
            int aquariumListContainer = binaryReader.ReadInt32();
            for( int index = 0; index < aquariumListContainer; ++index )
            {
                UserAquariumOfTheWeekData aquariumData = new UserAquariumOfTheWeekData();
                aquariumData.Load( binaryReader, version );
                this.listAquariumOfTheWeekData.Add( aquariumData );
            }
        }

        if( version >= 8 )
        {
            int dicGLSReadDATACount = binaryReader.ReadInt32();
            for( int index = 0; index < dicGLSReadDATACount; ++index )
            {
                uint key = binaryReader.ReadUInt32();
                bool value = binaryReader.ReadBoolean();
                this.dicGLSReadDATA.Add( key, value );
            }
        }

        // Files older than version 13 leave the static local_Last_SN as it was.
        if( version >= 13 )
        {
            UserMessengerData.local_Last_SN = binaryReader.ReadUInt64();
        }

        return true;
    }

    /// <summary>
    /// Skips saving when the account type is NONE; otherwise encrypts Save's output to the
    /// per-account path and only logs the result.
    /// </summary>
    public void SaveToLocal()
    {
		if( AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE )
		{
			return;
		}
		
        if (Cryptography.EncryptAndWrite(this.Save, BF2FilePath.GetUserMessengerCommunityPath(AccountInfo.shared.GetAccountFileID())))
        {
            Debug.Log("UserMessengerCommunity Write Scuccess");
        }
        else
        {
            Debug.LogError("UserMessengerCommunity Write Failed!");
        }
    }

    /// <summary>
    /// Returns true only when the file exists, decrypts and passes Load. A missing file is written
    /// at once from the current state, which is empty when called from Awake; a decrypt failure is
    /// only logged.
    /// </summary>
    public bool LoadFromLocal()
    {
        bool bRet = false;
        if ( File.Exists(BF2FilePath.GetUserMessengerCommunityPath(AccountInfo.shared.GetAccountFileID())) == true )
        {
            SEBinaryReader reader;
            if (Cryptography.DecryptFile(out reader, BF2FilePath.GetUserMessengerCommunityPath(AccountInfo.shared.GetAccountFileID())))
            {
                if (Load(reader) == true)
                {
                    Debug.Log("UserMessengerCommunity LoadFromLocal Success");
                    bRet = true;
                }

                // Closed whether or not Load succeeded.
                reader.Close();
            }
            else
            {
                Debug.LogError("UserMessengerCommunity LoadFromLocal Failed!");
            }
        }
        else
        {
            Debug.Log("There is not UserMessengerCommunity");
            this.SaveToLocal();
        }
        return bRet;
    }
#endregion
#endregion

#region Temp test Code
    /// <summary>
    /// Empty bodies; calling any of these methods has no effect.
    /// </summary>
    public void AddWelComeBigFish2Message()
    {
    }
    public void SetTempTest()
    {
    }

    void SetTempScrollTest()
    {
    }

    void SetTempPushAlarmTest()
    {
    }
#endregion  // Test Code

    #region UserFriendListData

    /// <summary>
    /// Calls back with true from the cache when a list has loaded and bMustRequest is false.
    /// Otherwise the callback is stored only if RequestIfLogin accepts the sender, and is called
    /// with false right away if it does not. An earlier pending callback is replaced without being
    /// called.
    /// </summary>
    public void Request_GetFriendList(System.Action<bool> actionGetFriendListCompleted_, bool bMustRequest)
    {
        if (bGetFriendListSuccessed == true && bMustRequest == false)
        {
            this.actionGetFriendListCompleted = null;
            if (actionGetFriendListCompleted_ != null)
                actionGetFriendListCompleted_(true);
            return;
        }

        if (RequestIfLogin(this.requestSend_GetFriendList))
        {
            this.actionGetFriendListCompleted = actionGetFriendListCompleted_;
        }
        else 
        {
            this.actionGetFriendListCompleted = null;
            if (actionGetFriendListCompleted_ != null)
                actionGetFriendListCompleted_(false);
        }
    }
    /// <summary>
    /// When connected, registers a wait for GET_FRIEND_LIST and asks the server; returns true in
    /// both cases.
    /// </summary>
    bool requestSend_GetFriendList(bool bConnected)
    {
        if (bConnected)
        {
            GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_FRIEND_LIST);
            BFProxyServer.shared.Server.Me.GetFriendList();
        }
        return true;
    }
    #endregion

    #region button events
    void FixedUpdate()
    {
    }
    #endregion  // UI Event
    #region Notice

    /// <summary>
    /// For each server notice, inserts a SYSTEM inbox message at the front when no message has its
    /// sn, mirrors the notice into UserNoticeDataInfo, then reports every listed sn to the server
    /// as read. Needs UserNoticeDataInfo.shared to be set. The inbox is not saved here.
    /// </summary>
    public void UpdateNotices()
    {
        if (BFProxyServer.shared.Server.IsLogin == false)
            return;
        if (BFProxyServer.shared.Server.Me.Notices == null)
            return;
        List<ulong> listReadNoticeIDs = new List<ulong>();
        foreach (Notice notice in BFProxyServer.shared.Server.Me.Notices.Values)
        {
            bool bSearch = true;
            foreach (var item in this.listMessageData)
            {
                // Matches by sn across all message types.
                if (item.sn == notice.NoticeSN)
                {
                    bSearch = false;
                    break;
                }
            }

            // Every notice is reported as read, whether or not it was new.
            listReadNoticeIDs.Add(notice.NoticeSN);

            if (bSearch == true)
            {
                UserMessengerData userMessengerdata = new UserMessengerData(String.Empty, false, false,
                    0, 0, notice.Title, notice.Contents, SEDateTime.Now.ToBinary(), MESSENGER_MESSAGETYPE.SYSTEM, 0, null);
                userMessengerdata.sn = notice.NoticeSN;

                this.listMessageData.Insert(0, userMessengerdata);
                if (GUIMainMenuUserInfo.shared != null)
                    GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
            }

            UserNoticeDataInfo.shared.CheckAddNoticeDATA(notice);
        }
        BFProxyServer.shared.Server.Me.ReadNotice(listReadNoticeIDs);
    } 
    #endregion

    #region Gift
    /// <summary>
    /// 선물이 왔는지 검수. 수조 추천 메세지 이면 발송자 닉네임으로 보내준다.
    /// </summary>
    public bool UpdateGifts()
    {
        // Returns true only when a new PRESENT message was added; new visitor messages do not
        // count. A first pass adds messages for unseen gifts, and a second pass drops PRESENT
        // messages whose gift is no longer on the server.
        if (BFProxyServer.shared.Server.IsLogin == false)
            return false;
        if (BFProxyServer.shared.Server.Me.Gifts == null)
            return false;

        bool bRet = false;
        foreach (Gift gift in BFProxyServer.shared.Server.Me.Gifts.Values)
        {
            // VISIT gifts become VISITOR messages and every other gift type becomes a PRESENT
            // message; duplicates are found by message type plus gift sn.
            if (gift.GiftType == GIFT_TYPE.VISIT)
            {
                // Add Visitor

                bool bSearch = true;
                foreach (var item in this.listMessageData)
                {
                    if (item.messageType == MESSENGER_MESSAGETYPE.VISITOR && item.sn == gift.GiftSN)
                    {
                        bSearch = false;
                        break;
                    }
                }

                if (bSearch == true)
                {
                    UserMessengerData userMessengerdata = new UserMessengerData(gift.SenderNickname, false, false,
                        411020060, 411020060, "", "", SEDateTime.Now.ToBinary(), MESSENGER_MESSAGETYPE.VISITOR, gift.GoodsCode, null);
                    userMessengerdata.sn = gift.GiftSN;

                    this.listMessageData.Insert(0, userMessengerdata);
                    if (GUIMainMenuUserInfo.shared != null)
                        GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
                }
            }
            else
            {
                bool bSearch = true;
                foreach (var item in this.listMessageData)
                {
                    if (item.messageType == MESSENGER_MESSAGETYPE.PRESENT && item.sn == gift.GiftSN)
                    {
                        bSearch = false;
                        break;
                    }
                }

                if (bSearch == true)
                {
                    bRet = true;
                    UserMessengerData userMessengerdata = new UserMessengerData(gift.SenderNickname, false, false,
                        411020040, 411020050, "", "", SEDateTime.Now.ToBinary(), MESSENGER_MESSAGETYPE.PRESENT, gift.GoodsCode, gift.GoodsInfos);
                    userMessengerdata.sn = gift.GiftSN;

                    this.listMessageData.Insert(0, userMessengerdata);
                    if (GUIMainMenuUserInfo.shared != null)
                        GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
                }
            }
        }

        // Loops over a copy so entries can be removed from the live list; VISITOR messages are
        // never pruned here.
        UserMessengerData[] myMessageDatas = this.listMessageData.ToArray();
        for (int count = myMessageDatas.Length - 1; count >= 0; count--)
        {
            if (myMessageDatas[count].messageType == MESSENGER_MESSAGETYPE.PRESENT )
            {
                bool bNeedToDelete = true;
                // 삭제 작업.
                foreach (Gift gift in BFProxyServer.shared.Server.Me.Gifts.Values)
                {
                    if (myMessageDatas[count].sn == gift.GiftSN)
                    {
                        bNeedToDelete = false;
                        break;
                    }
                }

                if (bNeedToDelete == true)
                {
                    // The open messenger screen drops its entry by local_sn before the message
                    // leaves the list.
                    if (GUIMessengerMainFrame.shared != null)
                        GUIMessengerMainFrame.shared.DeleteMessageContainer(myMessageDatas[count].local_sn);

                    this.listMessageData.Remove(myMessageDatas[count]);
                }
            }
        }

        // Saves on every successful pass, even without changes.
        SaveToLocal();

        return bRet;
    }
    #endregion
    #region Find My UserMessengerData
    /// <summary>
    /// Linear search; returns the first message with this local_sn, or null.
    /// </summary>
    public UserMessengerData GetMessengerDataWithLocalSN(ulong local_sn)
    {
        foreach (UserMessengerData item in this.listMessageData)
        {
            if (item.local_sn == local_sn)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Removes and saves only the first match; the break is required because the list changed
    /// inside its own foreach.
    /// </summary>
    public void RemoveWithLocalSN(ulong local_sn)
    {
        foreach (UserMessengerData item in this.listMessageData)
        {
            if (item.local_sn == local_sn)
            {
                this.listMessageData.Remove(item);
                this.SaveToLocal();
                break;
            }
        }
        
    }
    #endregion

    #region Matching
    /// <summary>
    /// A repeat request from the same user sn updates the existing MATCH message to the current
    /// time, marks it unread and moves it to the front instead of adding another. Otherwise a new
    /// MATCH message is inserted at the front. Saves in both cases.
    /// </summary>
    public void AddRequestedMatching( uint userSN, string userName )
    {
        bool bAdd = true;
        foreach( var item in this.listMessageData )
        {
            if( item.messageType == MESSENGER_MESSAGETYPE.MATCH && item.sn == userSN )
            {
                item.dateTimeTick = SEDateTime.Now.ToBinary();
                item.bRead = false;
                // The list is changed inside the foreach, so the loop must end with the break
                // below, since enumerating further would throw.
                this.listMessageData.Remove( item );
                this.listMessageData.Insert( 0, item );
                if( GUIMainMenuUserInfo.shared != null )
                    GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
                bAdd = false;
                break;
            }
        }

        if( bAdd == true )
        {
            UserMessengerData temp = new UserMessengerData( userName, false, false,
                        0, 0, "", "", SEDateTime.Now.ToBinary(), MESSENGER_MESSAGETYPE.MATCH, 0, null );
            temp.sn = userSN;

            this.listMessageData.Insert( 0, temp );
            if( GUIMainMenuUserInfo.shared != null )
                GUIMainMenuUserInfo.shared.RefreshNonReadMessageCount();
        }

        this.SaveToLocal();
    }
    #endregion
}
