/*
 * Wraps Facebook login, user-ID lookup, picture and story publishing, friend-list and page-like
 * requests and friend invites. Each public method stores the caller's callback in a field and then
 * starts the request on SEFacebook.shared. Results come back through FacebookManager static events
 * subscribed in Awake, and each handler invokes the stored callback and usually clears it, so a
 * second request of the same kind made before the first answers replaces the earlier callback.
 * Friend invites are throttled by a one-day history of invited IDs, kept in memory and saved to an
 * encrypted local file.
 */
using UnityEngine;
using System.Collections.Generic;

public class BF2FacebookHandlerOld : MonoBehaviour {
	/// <summary>
	/// Pending result callbacks, one per kind of request; each is set by the public method that
	/// starts the request and read by the matching event handler.
	/// </summary>
	private System.Action<bool>								actionPublishPictureResult;
	private System.Action									actionLoginComplete;
	private System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE>
		actionLoginFailed;
	private System.Action<string, string>					actionUserIDSuccess;
	private System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string>
		actionUserIDFailed;
	private System.Action									actionLogoutComplete;
	private System.Action<bool>								actionRequestFriendListResult;
	private System.Action<int>								actionFriendRequestResult;
	private System.Action<bool>								actionPublishStoryResult;
	private System.Action<bool>								actionCheckPageLike;
	
	/// <summary>
	/// IDs sent in the friend request now in flight; they enter the invite history only when the
	/// success event arrives, so a failed request leaves them invitable.
	/// </summary>
	private List<string> listAttempInvite = new List<string>();
	/// <summary>
	/// Invite history: an ID counts as invited while its timestamp is less than one day old; older
	/// entries are dropped on load and on lookup.
	/// </summary>
	private List<BF2FacebookInviteInfo> listInvited = new List<BF2FacebookInviteInfo>();
	/// <summary>
	/// Lets userIDCompletionHandler process only its first call after each GetUserID, which resets
	/// it to false.
	/// </summary>
	private bool bUserIDCompletionHandler_Processed = false;
	/// <summary>
	/// Length of the ID array sent by friendRequestRandom, reported on success and reset to 0 after
	/// either outcome.
	/// </summary>
	private int friendRequestedCount = 0;
	
	public static BF2FacebookHandlerOld shared;
	protected string Facebook_AppID = "YOUR_FACEBOOK_APP_ID";
	
	public BF2FacebookHandlerOld()
	{
	}
	
	/// <summary>
	/// Publishes this instance as shared, wires the FacebookManager events to their handlers, and
	/// restores the invite history before any invite can be checked.
	/// </summary>
	void Awake()
	{
		shared								= this;
		FacebookManager.loginSucceededEvent				+= AndroidFacebook_LoginSucceededEvent;
		FacebookManager.loginFailedEvent				+= AndroidFacebook_LoginFailedEvent;
		FacebookManager.loggedOutEvent					+= AndroidFacebook_LoggedOutEvent;
		FacebookManager.accessTokenExtendedEvent		+= AndroidFacebook_AccessTokenExtendedEvent;
		FacebookManager.sessionInvalidatedEvent			+= AndroidFacebook_SessionInvalidatedEvent;
		FacebookManager.dialogCompletedEvent			+= AndroidFacebook_DialogCompletedEvent;
		FacebookManager.dialogCompletedWithUrlEvent		+= AndroidFacebook_DialogCompletedWithUrlEvent;
		FacebookManager.dialogDidNotCompleteEvent		+= AndroidFacebook_DialogDidNotCompleteEvent;
		FacebookManager.dialogFailedEvent				+= AndroidFacebook_DialogFailedEvent;
		FacebookManager.customRequestReceivedEvent		+= AndroidFacebook_CustomRequestReceivedEvent;
		FacebookManager.customRequestFailedEvent		+= AndroidFacebook_CustomRequestFailedEvent;
		FacebookManager.publishPictureEvent				+= AndroidFacebook_PublishPictureEvent;
		
		FacebookManager.requestFriendListCompleteEvent	+= AndroidFacebook_RequestFriendListCompleteEvent;
		FacebookManager.requestFriendListFailedEvent	+= AndroidFacebook_RequestFriendListFailedEvent;
		
		FacebookManager.friendRequestSuccessEvent		+= AndroidFacebook_FriendRequestSuccessEvent;
		FacebookManager.friendRequestFailedEvent		+= AndroidFacebook_FriendRequestFailedEvent;
		
		FacebookManager.publishStorySuccessEvent		+= AndroidFacebook_PublishStorySuccessEvent;
		FacebookManager.publishStoryFailedEvent			+= AndroidFacebook_PublishStoryFailedEvent;
		
		FacebookManager.checkFacebookPageLikeSuccessEvent += AndroidFacebook_CheckFacebookPageLikeSuccessEvent;
		FacebookManager.checkFacebookPageLikeFailedEvent  += AndroidFacebook_CheckFacebookPageLikeFailedEvent;
		
		LoadInviteInfoFromLocal();
		Debug.Log("BF2FacebookHandler - Awake");
	}
	
	/// <summary>
	/// Asks for the user_likes permission; the outcome arrives through the login events, which
	/// clear both callbacks after calling one of them. Returns true without checking anything.
	/// </summary>
	public bool TryLogin(System.Action loginComplete, System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE> loginFailed)
	{
		actionLoginComplete = loginComplete;
		actionLoginFailed	= loginFailed;
		SEFacebook.shared.LoginWithPermission(new string[] { "user_likes" });
		return true;
	}
	
	public void CheckFacebookPageLike(System.Action<bool> actionCheckPageLike_, string pageID)
	{
		actionCheckPageLike = actionCheckPageLike_;
		// Pushed here and popped in both page-like handlers, so the waiting indicator clears on
		// either outcome.
		GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.CHECK_PAGE_LIKE);
		SEFacebook.shared.CheckFacebookPageLike(pageID);
	}
	
	void userLikeFacebookPage(enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, string error, Dictionary<string, string> result)
	{
		
	}
	
	/// <summary>
	/// The Graph result reaches userIDCompletionHandler directly rather than through a
	/// FacebookManager event.
	/// </summary>
	public void GetUserID(System.Action<string, string> userIDSuccess, System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string> userIDFailed)
	{
		actionUserIDSuccess				= userIDSuccess;
		actionUserIDFailed				= userIDFailed;
		bUserIDCompletionHandler_Processed = false;
		SEFacebook.shared.requestGraph("me", userIDCompletionHandler);
	}
	
	void userIDCompletionHandler(
		enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, 
		string error, Dictionary<string, object> result)
	{
		// Any later call for the same request is ignored, so the caller's callbacks run at most
		// once per GetUserID.
		if(bUserIDCompletionHandler_Processed)	
			return;
		bUserIDCompletionHandler_Processed = true;
		
		// A non-null error string alone decides failure, whatever errorCode holds.
		if(error != null) {
			Debug.Log(error);
			
			if( actionUserIDFailed != null )
			{
				actionUserIDFailed(errorCode, errorSubCode, error);
			}
		}
		else {
			Debug.Log("AndroidFacebook_userIDCompletionHandler : Key = " + result);
			
			foreach(string key in result.Keys)
			{
				Debug.Log("AndroidFacebook_userIDCompletionHandler : Key = " + key);
			}
			
			// On success the callback receives the current access token and the id field; a
			// response without id is reported as a failure with the received codes and a fixed
			// message.
			if( result.ContainsKey("id") )
			{
				if( actionUserIDSuccess != null )
				{
					actionUserIDSuccess( SEFacebook.shared.getAccessToken(), result["id"] as string );
				}
			}
			else
			{
				if( actionUserIDFailed != null )
				{
					actionUserIDFailed( errorCode, errorSubCode, "can't find key = id");
				}
			}
		}
		
		actionUserIDSuccess	= null;
		actionLoginFailed	= null;
	}

	void AndroidFacebook_LoginSucceededEvent()
	{
		Debug.Log("AndroidFacebook_LoginSucceededEvent");
		if( actionLoginComplete != null )
		{
			actionLoginComplete();
		}
		
		actionLoginComplete	= null;
		actionLoginFailed	= null;
	}
	
	void AndroidFacebook_LoginFailedEvent(string msg)
	{
		Debug.Log("AndroidFacebook_LoginFailedEvent : " + msg);
		if( actionLoginFailed != null )
		{
			// Both branches report UNKNOWN codes, so the message text reaches only the log.
			if( msg == null )
			{
				actionLoginFailed(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN);
			}
			else
			{
				actionLoginFailed(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN);
			}
		}
		
		actionLoginComplete	= null;
		actionLoginFailed	= null;
	}
	
	public void publishPicture(System.Action<bool> actionPublishPictureResult_, string message, byte[] picture)
	{
		// Picture publishing and friend-list requests push no waiting indicator, so their handlers
		// pop nothing.
		actionPublishPictureResult = actionPublishPictureResult_;
		SEFacebook.shared.publishPicture(message, picture);
	}
	
	public void requestFriendList(System.Action<bool> actionRequestFriendListResult_)
	{
		actionRequestFriendListResult = actionRequestFriendListResult_;
		SEFacebook.shared.requestFriendList();
	}
	
	void AndroidFacebook_LoggedOutEvent()
	{
		Debug.Log("AndroidFacebook_LoggedOutEvent");
		
		if( actionLogoutComplete != null )
		{
			actionLogoutComplete();
		}
		
		actionLogoutComplete	= null;
	}
	
	void AndroidFacebook_AccessTokenExtendedEvent(System.DateTime d)
	{
		Debug.Log("AndroidFacebook_AccessTokenExtendedEvent : " + d);
	}
	
	void AndroidFacebook_SessionInvalidatedEvent()
	{
		Debug.Log("AndroidFacebook_SessionInvalidatedEvent");
	}

	void AndroidFacebook_DialogCompletedEvent()
	{
		Debug.Log("AndroidFacebook_DialogCompletedEvent");
	}
	
	void AndroidFacebook_DialogCompletedWithUrlEvent(string msg)
	{
		Debug.Log("AndroidFacebook_DialogCompletedWithUrlEvent : " + msg);
	}
	
	void AndroidFacebook_DialogDidNotCompleteEvent()
	{
		Debug.Log("AndroidFacebook_dialogDidNotCompleteEvent");
	}
	
	void AndroidFacebook_DialogFailedEvent(string msg)
	{
		Debug.Log("AndroidFacebook_dialogFailedEvent : " + msg);
	}
	
	void AndroidFacebook_CustomRequestReceivedEvent(object obj)
	{
		Debug.Log("AndroidFacebook_customRequestReceivedEvent : "+obj);
	}
	
	void AndroidFacebook_CustomRequestFailedEvent(string msg)
	{
		Debug.Log("AndroidFacebook_customRequestFailedEvent : " + msg);
	}
	
	void AndroidFacebook_PublishPictureEvent(bool bResult)
	{
		if( actionPublishPictureResult != null )
		{
			actionPublishPictureResult(bResult);
			actionPublishPictureResult = null;
		}
	}
	
	void AndroidFacebook_RequestFriendListCompleteEvent()
	{
		// The plugin's friend list is handed to FacebookManager.shared.UpdateFriends before the
		// callback runs, so the callback sees the updated friend data.
		FacebookManager.shared.UpdateFriends( SEFacebook.shared.getFriendListFromPlugin() );
		
		if( actionRequestFriendListResult != null )
		{
			actionRequestFriendListResult(true);
			actionRequestFriendListResult = null;
		}
	}
	
	void AndroidFacebook_RequestFriendListFailedEvent()
	{
		if( actionRequestFriendListResult != null )
		{
			actionRequestFriendListResult(false);
			actionRequestFriendListResult = null;
		}
	}
	
	void AndroidFacebook_FriendRequestSuccessEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.FRIEND_REQUEST);
		
		// Only here are the attempted IDs added to the history and saved to disk.
		AddInvitedUsers(listAttempInvite);
		
		if( actionFriendRequestResult != null )
		{
			actionFriendRequestResult(friendRequestedCount);
		}
		actionFriendRequestResult = null;
		friendRequestedCount = 0;
	}
	
	void AndroidFacebook_FriendRequestFailedEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.FRIEND_REQUEST);
		
		if( actionFriendRequestResult != null )
		{
			// Failure always reports 0 IDs requested.
			actionFriendRequestResult(0);
		}
		actionFriendRequestResult = null;
		friendRequestedCount = 0;
	}
	
	void AndroidFacebook_PublishStorySuccessEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.PUBLISH_STORY);
		
		if( actionPublishStoryResult != null )
		{
			actionPublishStoryResult(true);
		}
		actionPublishStoryResult = null;
	}
	
	void AndroidFacebook_PublishStoryFailedEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.PUBLISH_STORY);
		
		if( actionPublishStoryResult != null )
		{
			actionPublishStoryResult(false);
		}
		actionPublishStoryResult = null;
	}
	
	public void publishStory(System.Action<bool> actionPublishStoryResult_, string message, string urlPicture)
	{
		actionPublishStoryResult = actionPublishStoryResult_;
		
		GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.PUBLISH_STORY);
		// The link is a fixed address plus the current UTC tick count, so it differs from call to
		// call.
		SEFacebook.shared.publishStory(message, "http://www.gamestudio.example/"+SEDateTime.UtcNow.Ticks, urlPicture);
	}
	
	public void friendRequestRandom(System.Action<int> actionFriendRequestResult_, int randomCount)
	{
		listAttempInvite.Clear();
		
		actionFriendRequestResult = actionFriendRequestResult_;
		
		// Friends are copied into an array so they can be walked by index in a circle.
		int friendCount = FacebookManager.shared.dicFriendData.Count;
		Facebook_FriendData[] arrFriendData = new Facebook_FriendData[friendCount];
		FacebookManager.shared.dicFriendData.Values.CopyTo(arrFriendData, 0);
		
		int randomUserCount	= randomCount;
		// The number to pick is capped by friends not invited in the last day: with 5 friends, 2
		// invited recently and randomCount 4, at most 3 are picked.
		int inviteAbleUserCnt	= CheckInviteAbleUserCount();
		
		if( inviteAbleUserCnt < randomUserCount )
			randomUserCount = inviteAbleUserCnt;
		
		// With no one to invite, the callback gets 0 at once and no request or waiting indicator
		// is started.
		if( randomUserCount == 0 )
		{
			if( actionFriendRequestResult != null )
				actionFriendRequestResult(0);
			
			actionFriendRequestResult = null;
			return;
		}
		
		// The walk starts at a random friend, advances one index per pass, wraps to 0 at the end
		// and stops on returning to the start.
		int selectIndex	= Random.Range(0, friendCount);
		int startIndex	= selectIndex;
		string[] arrFriends = new string[randomUserCount];
		
		for( int i=0; i < randomUserCount; i++ )
		{
			arrFriends[i]	= arrFriendData[selectIndex].id;
			selectIndex++;
			
			if( selectIndex == friendCount )
				selectIndex = 0;
			
			if( startIndex == selectIndex ) break;
			
			// Stepping i back makes the next pass overwrite this slot, so an already-invited ID is
			// replaced by the next candidate.
			if( IsInvitedUser(arrFriends[i]) == true )
				i--;
		}
		
		// Popped by both friend-request handlers.
		GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.FRIEND_REQUEST);
		
		// The count and the attempted list come from the whole array before the request is sent.
		friendRequestedCount = arrFriends.Length;
		listAttempInvite.AddRange(arrFriends);
		SEFacebook.shared.friendRequestForUsers("notice", arrFriends);
	}
	
	void AndroidFacebook_CheckFacebookPageLikeSuccessEvent( bool bSuccess )
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.CHECK_PAGE_LIKE);
		
		// This handler leaves actionCheckPageLike set after calling it.
		if( actionCheckPageLike != null )
		{
			actionCheckPageLike( bSuccess );
		}
	}
	
	void AndroidFacebook_CheckFacebookPageLikeFailedEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.CHECK_PAGE_LIKE);
		
		if( actionCheckPageLike != null )
		{
			actionCheckPageLike( false );
		}
	}
	
	/// <summary>
	/// Counts friends in dicFriendData missing from the one-day history; each check goes through
	/// IsInvitedUser, so expired entries are pruned as a side effect.
	/// </summary>
	public int CheckInviteAbleUserCount()
	{
		int ableUserCount = 0;
		
		foreach( string friendFacebookID in FacebookManager.shared.dicFriendData.Keys )
		{
			if( IsInvitedUser(friendFacebookID) == false )
				ableUserCount++;
		}
		
		return ableUserCount;
	}
	
	/// <summary>
	/// Refreshes the timestamp of IDs already in the history, appends new ones, then writes the
	/// whole history to disk once.
	/// </summary>
	void AddInvitedUsers(List<string> listInvitedFacebookID)
	{
		foreach (string invitedFacebookID in listInvitedFacebookID)
		{
			bool bNewInvited = true;
			
			foreach (BF2FacebookInviteInfo inviteInfo in listInvited) 
			{
				if (inviteInfo.facebookID.Equals(invitedFacebookID))
				{
					bNewInvited	= false;
					inviteInfo.dateTime = SEDateTime.UtcNow;
					break;
				}
			}
			
			if (bNewInvited)
			{
				BF2FacebookInviteInfo newInvited = new BF2FacebookInviteInfo();
				newInvited.facebookID	= invitedFacebookID;
				newInvited.dateTime		= SEDateTime.UtcNow;
				listInvited.Add( newInvited );
			}
		}
		
		SaveInviteInfoToLocal();
	}
	
	/// <summary>
	/// Format: int version 1, int entry count, then per entry the ID string followed by the
	/// timestamp as Int64 ticks; LoadInviteInfo must read the same fields in the same order.
	/// </summary>
	bool SaveInviteInfo(System.IO.BinaryWriter binaryWriter)
	{
		int uhad_version = 1;
		binaryWriter.Write(uhad_version);
		
		binaryWriter.Write(listInvited.Count);
		foreach (BF2FacebookInviteInfo inviteInfo in listInvited)
		{
			binaryWriter.Write(inviteInfo.facebookID);
			binaryWriter.Write(inviteInfo.dateTime.Ticks);
		}
		
		return true;
	}

	/// <summary>
	/// Replaces the in-memory history with the file's contents, keeping only entries less than one
	/// day old, so expired entries vanish from the file at the next save.
	/// </summary>
	bool LoadInviteInfo(SEBinaryReader binaryReader)
	{
		listInvited.Clear();
		
		int uhad_version	= binaryReader.ReadInt32();
		
		int userHaveAvatarDataCnt	= binaryReader.ReadInt32();
		
		for(int i=0; i<userHaveAvatarDataCnt;++i)
		{
			BF2FacebookInviteInfo fData	=	new BF2FacebookInviteInfo();
			fData.facebookID	= binaryReader.ReadString();
			fData.dateTime		= binaryReader.ReadDateTime();
			
			if( SEDateTime.UtcNow.Subtract(fData.dateTime).TotalDays < 1 ) 
			{
				listInvited.Add(fData);
			}
		}
		
		return true;
	}

	public void SaveInviteInfoToLocal()
	{
		// SaveInviteInfo is passed as the write delegate; encryption and the file write are left
		// to Cryptography.
		if( Cryptography.EncryptAndWrite(new Cryptography.WriteDelegate(SaveInviteInfo), BF2FilePath.GetInviteInfoPath()) )
		{
			Debug.Log("InviteInfo Write Scuccess");
		}
		else
		{
			Debug.LogError("InviteInfo Write Failed!");
		}
	}
	
	/// <summary>
	/// Returns true only when the file exists, decrypts and parses; a missing file is logged as
	/// information, not as an error.
	/// </summary>
	public bool LoadInviteInfoFromLocal()
	{
		bool bResult = false;
		if (System.IO.File.Exists(BF2FilePath.GetInviteInfoPath()))
		{
			SEBinaryReader binaryReader;
			if( Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetInviteInfoPath()) )
			{
				if( LoadInviteInfo(binaryReader) )
				{
					Debug.Log("InviteInfo LoadFromLocal Success");
					bResult = true;
				}
				binaryReader.Close();
			}
			else
			{
				Debug.LogError("InviteInfo LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not InviteInfo");
		}
		
		return bResult;
	}
	
	/// <summary>
	/// Linear search; a match older than one day is removed and reported as not invited. Removing
	/// inside the foreach works only because the method returns right after.
	/// </summary>
	bool IsInvitedUser(string facebookID)
	{
		foreach (BF2FacebookInviteInfo inviteInfo in listInvited)
		{
			if (inviteInfo.facebookID.Equals(facebookID))
			{
				System.DateTime cur_dt	= SEDateTime.UtcNow;
				System.TimeSpan timeSpan  = cur_dt.Subtract(inviteInfo.dateTime);
				
				if (timeSpan.TotalDays < 1)
				{
					return true;
				}
				else
				{
					listInvited.Remove(inviteInfo);
					return false;
				}
			}
		}
		return false;
	}
	
	void OnDestroy()
	{
		// During application quit the shared reference is left in place.
		if( BF2Global.bOnApplicationQuit ) return;
		
		shared = null;
	}
}
