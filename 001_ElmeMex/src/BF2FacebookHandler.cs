/*
 * Connects game code to the Facebook plugin. Public methods store the caller's callback in a
 * field, often push a waiting marker on GUIGlobalWaitingServerResponse, then ask SEFacebook.shared
 * to act. Handlers subscribed to FacebookManager's static events in Awake later pop that marker,
 * invoke the stored callback, and most of them clear it so it answers once. Only one request of
 * each kind can be pending, because a new call overwrites the stored callback. Friend IDs invited
 * within the last day are kept in listInvited, loaded from an encrypted file at Awake, used to
 * skip those friends, and saved after each successful friend request.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class BF2FacebookHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, except while the application is quitting.
	/// </summary>
	public static BF2FacebookHandler shared;

	// callback
	System.Action<bool> actionPublishPictureResult;
	System.Action actionLoginComplete;
	System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE> actionLoginFailed;
	System.Action<string, string> actionUserIDSuccess;
	System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string> actionUserIDFailed;
	System.Action actionLogoutComplete;
	System.Action<bool> actionRequestFriendListResult;
	System.Action<int> actionFriendRequestResult;
	System.Action<bool> actionPublishStoryResult;
	System.Action<bool> actionCheckPageLike;

	/// <summary>
	/// Lets userIDCompletionHandler act on only the first reply after each GetUserID call;
	/// GetUserID resets it to false before sending the graph request.
	/// </summary>
	bool bUserIDCompletionHandler_Processed = false;

	// Attemp Invite Information
	int friendRequestedCount = 0;
	/// <summary>
	/// IDs sent in the pending friend request; friendRequestRandom clears it, and they are copied
	/// into listInvited only when the success event arrives.
	/// </summary>
	List<string> listAttempInvite = new List<string>();

	// Save Invited List
	List<BF2FacebookInviteInfo> listInvited = new List<BF2FacebookInviteInfo>();

	/// <summary>
	/// Each subscription here is removed in OnDestroy, so the two lists must be kept in step when
	/// an event is added or dropped.
	/// </summary>
	void Awake()
	{
		shared = this;

		FacebookManager.loginSucceededEvent += AndroidFacebook_LoginSucceededEvent;
		FacebookManager.loginFailedEvent += AndroidFacebook_LoginFailedEvent;
		FacebookManager.loggedOutEvent += AndroidFacebook_LoggedOutEvent;
		FacebookManager.accessTokenExtendedEvent += AndroidFacebook_AccessTokenExtendedEvent;
		FacebookManager.sessionInvalidatedEvent += AndroidFacebook_SessionInvalidatedEvent;
		FacebookManager.dialogCompletedEvent += AndroidFacebook_DialogCompletedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += AndroidFacebook_DialogCompletedWithUrlEvent;
		FacebookManager.dialogDidNotCompleteEvent += AndroidFacebook_DialogDidNotCompleteEvent;
		FacebookManager.dialogFailedEvent += AndroidFacebook_DialogFailedEvent;
		FacebookManager.customRequestReceivedEvent += AndroidFacebook_CustomRequestReceivedEvent;
		FacebookManager.customRequestFailedEvent += AndroidFacebook_CustomRequestFailedEvent;
		FacebookManager.publishPictureEvent += AndroidFacebook_PublishPictureEvent;
		FacebookManager.requestFriendListCompleteEvent += AndroidFacebook_RequestFriendListCompleteEvent;
		FacebookManager.requestFriendListFailedEvent += AndroidFacebook_RequestFriendListFailedEvent;
		FacebookManager.friendRequestSuccessEvent += AndroidFacebook_FriendRequestSuccessEvent;
		FacebookManager.friendRequestFailedEvent += AndroidFacebook_FriendRequestFailedEvent;
		FacebookManager.publishStorySuccessEvent += AndroidFacebook_PublishStorySuccessEvent;
		FacebookManager.publishStoryFailedEvent += AndroidFacebook_PublishStoryFailedEvent;
		FacebookManager.checkFacebookPageLikeSuccessEvent += AndroidFacebook_CheckFacebookPageLikeSuccessEvent;
		FacebookManager.checkFacebookPageLikeFailedEvent += AndroidFacebook_CheckFacebookPageLikeFailedEvent;
		
		// Loads earlier invite records so that IsInvitedUser and CheckInviteAbleUserCount can
		// filter friends before any new request is made.
		LoadInviteInfoFromLocal();

		Debug.Log("BF2FacebookHandler - Awake");
	}

	//--------------------------------------------------------------------//
	//-------------------------- Page Check ------------------------------//
	//--------------------------------------------------------------------//

	public bool TryLogin(System.Action loginComplete, System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE> loginFailed)
	{
		actionLoginComplete = loginComplete;
		actionLoginFailed = loginFailed;
		// The return value is true on every call; the actual outcome arrives later through
		// AndroidFacebook_LoginSucceededEvent or AndroidFacebook_LoginFailedEvent, which invoke
		// the callbacks stored above.
		SEFacebook.shared.LoginWithPermission(new string[] { "user_likes" });
		return true;
	}

	// Facebook Page Like
	public void CheckFacebookPageLike(Action<bool> actionCheckPageLike_,  string pageID)
	{
		actionCheckPageLike = actionCheckPageLike_;
		
		// This waiting marker is popped by both the page-like success handler and the page-like
		// failure handler.
		GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.CHECK_PAGE_LIKE);
		SEFacebook.shared.CheckFacebookPageLike(pageID);
	}

	void userLikeFacebookPage(enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, string error, Dictionary<string, string> result)
	{
	}

	//--------------------------------------------------------------------//
	//-------------------------- User ID ---------------------------------//
	//--------------------------------------------------------------------//

	public void GetUserID(System.Action<string, string> userIDSuccess, System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string> userIDFailed)
	{ 
		actionUserIDSuccess = userIDSuccess;
		actionUserIDFailed = userIDFailed;
		
		// Reset before sending, so that the first reply to this request is handled even if an
		// earlier request was already answered.
		bUserIDCompletionHandler_Processed = false;
		SEFacebook.shared.requestGraph("me", userIDCompletionHandler);
	}
	
	/// <summary>
	/// A non-null error goes to the failure callback. Otherwise the reply must contain an "id" key:
	/// if it does, success gets the current access token and that ID; if not, failure gets the
	/// original codes and a fixed message.
	/// </summary>
	void userIDCompletionHandler(enFACEBOOK_ERROR_CODE errorCode, enFACEBOOK_ERROR_SUB_CODE errorSubCode, string error, Dictionary<string, object> result)
	{
		if (bUserIDCompletionHandler_Processed)
		{
			return;
		}
		
		bUserIDCompletionHandler_Processed = true;
		
		if (error != null)
		{
			Debug.Log(error);
			if (actionUserIDFailed != null)
			{
				actionUserIDFailed(errorCode, errorSubCode, error);
			}
		}
		else
		{
			Debug.Log("AndroidFacebook_userIDCompletionHandler : Key = " + result);
			
			// Only logs the keys; nothing here changes the outcome.
			foreach (string key in result.Keys)
			{
				Debug.Log("AndroidFacebook_userIDCompletionHandler : Key = " + key);
			}
			
			if (result.ContainsKey("id"))
			{
				if (actionUserIDSuccess != null)
				{
					// The "as" cast yields null if the stored value is not a string, so the
					// success callback can receive a null ID.
					actionUserIDSuccess(SEFacebook.shared.getAccessToken(), result["id"] as string);
				}
			}
			else
			{
				if (actionUserIDFailed != null)
				{
					actionUserIDFailed(errorCode, errorSubCode, "can't find key = id");
				}
			}
		}
		
		// Dropping the success callback after the first reply means a later GetUserID must supply
		// it again.
		actionUserIDSuccess = null;
		actionLoginFailed = null;
	}

	//--------------------------------------------------------------------//
	//-------------------- Basic Connection ------------------------------//
	//--------------------------------------------------------------------//

	void AndroidFacebook_LoginSucceededEvent()
	{
		Debug.Log("AndroidFacebook_LoginSucceededEvent");
		
		if (actionLoginComplete != null)
		{
			actionLoginComplete();
		}
		
		// Both callbacks are cleared, so a later login event that arrives without a new TryLogin
		// call reaches nothing.
		actionLoginComplete = null;
		actionLoginFailed = null;
	}

	void AndroidFacebook_LoginFailedEvent(string msg)
	{
		Debug.Log("AndroidFacebook_LoginFailedEvent : " + msg);
		
		if (actionLoginFailed != null)
		{
			// The plugin's message is only logged; the caller always receives UNKNOWN for both
			// codes.
			actionLoginFailed(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN);
		}
		
		actionLoginComplete = null;
		actionLoginFailed = null;
	}

	void AndroidFacebook_LoggedOutEvent()
	{
		Debug.Log("AndroidFacebook_LoggedOutEvent");
		
		if (actionLogoutComplete != null)
		{
			actionLogoutComplete();
		}
		
		actionLogoutComplete = null;
	}

	/// <summary>
	/// This handler and the ones down to AndroidFacebook_CustomRequestFailedEvent only log; no
	/// callback is stored for these events.
	/// </summary>
	void AndroidFacebook_AccessTokenExtendedEvent(DateTime d)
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
		Debug.Log("AndroidFacebook_customRequestReceivedEvent : " + obj);
	}

	void AndroidFacebook_CustomRequestFailedEvent(string msg)
	{
		Debug.Log("AndroidFacebook_customRequestFailedEvent : " + msg);
	}

	//--------------------------------------------------------------------//
	//---------------------- Feed (Button) -------------------------------//
	//--------------------------------------------------------------------//

	void AndroidFacebook_PublishPictureEvent(bool bResult)
	{
		// The callback is cleared only after it has run; if none was stored, nothing happens.
		if (actionPublishPictureResult != null)
		{
			actionPublishPictureResult(bResult);
			actionPublishPictureResult = null;
		}
	}

	//--------------------------------------------------------------------//
	//--------------------- Friend Request -------------------------------//
	//--------------------------------------------------------------------//

	public void publishPicture(System.Action<bool> actionPublishPictureResult_, string message, byte[] picture)
	{
		actionPublishPictureResult = actionPublishPictureResult_;
		SEFacebook.shared.publishPicture(message, picture);
	}

	public void requestFriendList(System.Action<bool> actionRequestFriendListResult_)
	{
		actionRequestFriendListResult = actionRequestFriendListResult_;
		SEFacebook.shared.requestFriendList();
	}

	void AndroidFacebook_RequestFriendListCompleteEvent()
	{
		// The friend list is copied into FacebookManager.shared before reporting true, so
		// dicFriendData is already current when the callback runs.
		FacebookManager.shared.UpdateFriends(SEFacebook.shared.getFriendListFromPlugin());
		
		if (actionRequestFriendListResult != null)
		{
			actionRequestFriendListResult(true);
			actionRequestFriendListResult = null;
		}
	}

	void AndroidFacebook_RequestFriendListFailedEvent()
	{
		if (actionRequestFriendListResult != null)
		{
			actionRequestFriendListResult(false);
			actionRequestFriendListResult = null;
		}
	}

	//--------------------------------------------------------------------//
	//-------------------- Friend Request Result -------------------------//
	//--------------------------------------------------------------------//
	
	void AndroidFacebook_FriendRequestSuccessEvent()
	{
		// Pops the marker that friendRequestRandom pushed before sending.
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.FRIEND_REQUEST);
		
		// Records every attempted ID with the current time and rewrites the invite file.
		AddInvitedUsers(listAttempInvite);
		
		if (actionFriendRequestResult != null)
		{
			// Reports the length of the array that was sent, as stored by friendRequestRandom.
			actionFriendRequestResult(friendRequestedCount);
		}
		
		actionFriendRequestResult = null;
		
		friendRequestedCount = 0;
	}

	void AndroidFacebook_FriendRequestFailedEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.FRIEND_REQUEST);
		
		if (actionFriendRequestResult != null)
		{
			// Failure reports zero and records no invites; listAttempInvite keeps its IDs until
			// the next friendRequestRandom call clears it.
			actionFriendRequestResult(0);
		}
		
		actionFriendRequestResult = null;
		
		friendRequestedCount = 0;
	}

	//--------------------------------------------------------------------//
	//--------------------- Publish Story --------------------------------//
	//--------------------------------------------------------------------//

	void AndroidFacebook_PublishStorySuccessEvent()
	{
		// Pops the marker that publishStory pushed; the failure handler below pops it too.
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.PUBLISH_STORY);
		
		if (actionPublishStoryResult != null)
		{
			actionPublishStoryResult(true);
		}
		
		actionPublishStoryResult = null;
	}

	void AndroidFacebook_PublishStoryFailedEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.PUBLISH_STORY);
		
		if (actionPublishStoryResult != null)
		{
			actionPublishStoryResult(false);
		}
		
		actionPublishStoryResult = null;
	}
	
	public void publishStory(System.Action<bool> actionPublishStoryResult_, string message, string urlPicture)
	{
		actionPublishStoryResult = actionPublishStoryResult_;
		
		GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.PUBLISH_STORY);
		// The second argument adds the current UTC tick count to a fixed prefix, so each call
		// passes a different string.
		SEFacebook.shared.publishStory(message, "http://www.game-site.example/" + SEDateTime.UtcNow.Ticks, urlPicture);
	}
	
	//--------------------------------------------------------------------//
	//--------------------- Friend Request -------------------------------//
	//--------------------------------------------------------------------//
	
	public void friendRequestRandom(System.Action<int> actionFriendRequestResult_, int randomCount)
	{
		// Clears IDs from any earlier attempt so that only this request's IDs are recorded on
		// success.
		listAttempInvite.Clear();
		
		actionFriendRequestResult = actionFriendRequestResult_;
		
		int count = FacebookManager.shared.dicFriendData.Count;
		
		Facebook_FriendData[] listValue_FriendData = new Facebook_FriendData[count];
		// Snapshot of the friend records in the order Values enumerates them; the walk below
		// indexes into this array.
		FacebookManager.shared.dicFriendData.Values.CopyTo(listValue_FriendData, 0);
		
		int sendCount = randomCount;
		
		// Caps the request at the number of friends not invited in the last day. For example,
		// randomCount 5 with 3 such friends gives sendCount 3.
		int invitedAbleUserCount = CheckInviteAbleUserCount();
		
		if (invitedAbleUserCount < sendCount)
		{
			sendCount = invitedAbleUserCount;
		}
		
		// With nothing to send, the callback gets 0 right away, and no waiting marker or plugin
		// request is made.
		if (sendCount == 0)
		{
			if (actionFriendRequestResult != null)
			{
				actionFriendRequestResult(0);
			}
			
			actionFriendRequestResult = null;
			return;
		}
		
		
		// Unity's integer Random.Range excludes the maximum, so the start index lies in
		// 0..count-1.
		int index = UnityEngine.Random.Range(0, count);
		int startIndex = index;
		
		string[] to = new string[sendCount];
		
		// Walks forward from the random start and wraps to 0 at count. When the ID just stored was
		// invited within a day, i is stepped back so the next friend overwrites that slot. The
		// loop stops if the walk returns to startIndex. Example with count 4, start 2 and
		// sendCount 2: slot 0 takes friend 2; if friend 2 was invited, slot 0 is retaken by friend
		// 3; slot 1 then takes friend 0.
		for (int i = 0; i < sendCount; i++)
		{
			to[i] = listValue_FriendData[index].id;
			
			index = index + 1;
			if (index == count)
			{
				index = 0;
			}
			
			if (startIndex == index)
			{
				break;
			}
			
			if (IsInvitedUser(to[i]))
			{
				i = i - 1;
				continue;
			}
		}
		
		// Popped by either AndroidFacebook_FriendRequestSuccessEvent or
		// AndroidFacebook_FriendRequestFailedEvent.
		GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.FRIEND_REQUEST);
		
		// Saved here because the success event carries no count; that handler reports this value.
		friendRequestedCount = to.Length;
		listAttempInvite.AddRange(to);
		
		SEFacebook.shared.friendRequestForUsers("notice", to);
	}

	//--------------------------------------------------------------------//
	//-------------------- Facebook Page Like ----------------------------//
	//--------------------------------------------------------------------//
	void AndroidFacebook_CheckFacebookPageLikeSuccessEvent(bool bSuccess)
	{
		// Unlike the other handlers, the page-like handlers do not clear actionCheckPageLike; it
		// stays until the next CheckFacebookPageLike call replaces it.
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.CHECK_PAGE_LIKE);
		
		if (actionCheckPageLike != null)
		{
			actionCheckPageLike(bSuccess);
		}
	}

	void AndroidFacebook_CheckFacebookPageLikeFailedEvent()
	{
		GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.CHECK_PAGE_LIKE);
		
		if (actionCheckPageLike != null)
		{
			actionCheckPageLike(false);
		}
	}

	//--------------------------------------------------------------------//
	//--------------------- Invite Info Save Load ------------------------//
	//--------------------------------------------------------------------//

	public int CheckInviteAbleUserCount()
	{
		// Counts friend keys that IsInvitedUser rejects; as a side effect, IsInvitedUser removes
		// any matching record older than a day from listInvited.
		int count = 0;
		
		foreach ( string key  in  FacebookManager.shared.dicFriendData.Keys  )
		{
		    if (IsInvitedUser(key) == false)
			{
		    	count = count + 1;
			}
		}
		
		return count;
	}

	/// <summary>
	/// An ID already present has its time refreshed and any other ID is appended, so a duplicate in
	/// the input only refreshes the time again. The file is written once, after all IDs are merged.
	/// </summary>
	void AddInvitedUsers(List<string> listInvitedFacebookID)
	{
		foreach (string invitedFacebookID in listInvitedFacebookID)
		{
			bool bEmptySlot = true;
			
			foreach (BF2FacebookInviteInfo invited in listInvited )
			{
				if (invited.facebookID.Equals(invitedFacebookID))
				{
					bEmptySlot = false;
					invited.dateTime = SEDateTime.UtcNow;
					break;
				}
			}
			
			if (bEmptySlot)
			{
				BF2FacebookInviteInfo info = new BF2FacebookInviteInfo();
				info.facebookID = invitedFacebookID;
		        info.dateTime = SEDateTime.UtcNow;
				
				listInvited.Add(info);
			}
		}
		
		SaveInviteInfoToLocal();
	}

	/// <summary>
	/// Record layout: an int version (1), an int count, then each ID as a length-prefixed string
	/// followed by its DateTime ticks as a long. LoadInviteInfo reads the fields in this same
	/// order.
	/// </summary>
	bool SaveInviteInfo(BinaryWriter binaryWriter)
	{
		int currentVersion = 1;
		
		binaryWriter.Write(currentVersion);
		
		binaryWriter.Write(listInvited.Count);
		
		foreach (BF2FacebookInviteInfo info in listInvited)
		{
			binaryWriter.Write(info.facebookID);
			binaryWriter.Write(info.dateTime.Ticks);
		}
		
		return true;
	}

	/// <summary>
	/// Reads the layout that SaveInviteInfo writes: version, count, then each ID and its time.
	/// Records that are a day old or older are dropped while loading.
	/// </summary>
	bool LoadInviteInfo(SEBinaryReader binaryReader)
	{
		listInvited.Clear();
		
		int loadedVersion = binaryReader.ReadInt32();
		
		int count = binaryReader.ReadInt32();
		
		for (int i = 0; i < count; i++)
		{
			BF2FacebookInviteInfo info = new BF2FacebookInviteInfo();
			info.facebookID = binaryReader.ReadString();
			info.dateTime = binaryReader.ReadDateTime();
			
			// For example, a record saved 30 hours ago gives TotalDays 1.25 and is skipped.
			if ((SEDateTime.UtcNow - info.dateTime).TotalDays < 1)
			{
				listInvited.Add(info);
			}
		}
		
		return true;
	}

	#region WEBBUILD_ONLY
	//--------------------------------------------------------------------//
	//-------------------------------- Web ONLY --------------------------//
	//--------------------------------------------------------------------//

	void SaveInviteInfoToLocal_ForWeb()
	{
		// Stores each record under index-suffixed PlayerPrefs keys, with the DateTime split into
		// separate parts; LoadInviteInfo_ForWeb reads back only the first InviteInfo_count
		// indices.
		int currentVersion = 1;
		
		PlayerPrefs.SetInt("InviteInfo_currentVersion", currentVersion);
		
		PlayerPrefs.SetInt("InviteInfo_count", listInvited.Count);
		
		BF2FacebookInviteInfo[] snapList = listInvited.ToArray();  
		for (int i = 0; i < snapList.Length; i++)
		{
			PlayerPrefs.SetString("InviteInfo_ID_" + i, snapList[i].facebookID);
			
			PlayerPrefs.SetInt("InviteInfo_Year_" + i, snapList[i].dateTime.Year);
			PlayerPrefs.SetInt("InviteInfo_Day_" + i, snapList[i].dateTime.Day);
			PlayerPrefs.SetInt("InviteInfo_Month_" + i, snapList[i].dateTime.Month);
			PlayerPrefs.SetInt("InviteInfo_Hour_" + i, snapList[i].dateTime.Hour);
			PlayerPrefs.SetInt("InviteInfo_Minute_" + i, snapList[i].dateTime.Minute);
			PlayerPrefs.SetInt("InviteInfo_Second_" + i, snapList[i].dateTime.Second);
		}
		
		PlayerPrefs.Save();
	}
	#endregion WEBBUILD_ONLY

	public void SaveInviteInfoToLocal()
	{
		// SaveInviteInfo is handed over as the writer callback; failure is only logged and is not
		// passed back to the caller.
		if (Cryptography.EncryptAndWrite(SaveInviteInfo, BF2FilePath.GetInviteInfoPath()))
		{
			Debug.Log("InviteInfo Write Scuccess");
		}
		else
		{
			Debug.LogError("InviteInfo Write Failed!");
		}
	}

	/// <summary>
	/// A version or count of 0 means nothing was stored. Entries with an empty ID or a missing time
	/// part (the -1 default) are skipped. listInvited is not cleared first, and old entries are
	/// kept here; IsInvitedUser removes them later.
	/// </summary>
	void LoadInviteInfo_ForWeb()
	{
		int version = SEPlayerPrefs.GetInt("InviteInfo_currentVersion", 0);
		if (version == 0)
		{
			return;
		}
		
		int count = SEPlayerPrefs.GetInt("InviteInfo_count", 0);
		if (count == 0)
		{
			return;
		}
		
		for (int i = 0; i < count; i++)
		{
			BF2FacebookInviteInfo info = new BF2FacebookInviteInfo();
			
			info.facebookID = SEPlayerPrefs.GetString("InviteInfo_ID_" + i, string.Empty);
			if (info.facebookID.Length == 0)
			{
				continue;
			}

			int Year = SEPlayerPrefs.GetInt("InviteInfo_Year_" + i, -1);
			int Day = SEPlayerPrefs.GetInt("InviteInfo_Day_" + i, -1);
			int Month = SEPlayerPrefs.GetInt("InviteInfo_Month_" + i, -1);
			int Hour = SEPlayerPrefs.GetInt("InviteInfo_Hour_" + i, -1);
			int Minute = SEPlayerPrefs.GetInt("InviteInfo_Minute_" + i, -1);
			int Second = SEPlayerPrefs.GetInt("InviteInfo_Second_" + i, -1);
			if (Year == -1 || 
			    Day == -1 ||
			    Month == -1 ||
			    Hour == -1 ||
			    Minute == -1 ||
			    Second == -1)
			{
				continue;
			}
			
			// The DateTime constructor takes year, month, day in that order, which differs from
			// the order the parts are read above.
			info.dateTime = new DateTime(Year, Month, Day, Hour, Minute, Second);
			
			listInvited.Add(info);
		}
	}

	/// <summary>
	/// Returns true only when the file exists, decrypts, and parses. The reader is closed only on
	/// the path where decryption produced it.
	/// </summary>
	public bool LoadInviteInfoFromLocal()
	{
		bool bResult = false;
		
		if (File.Exists(BF2FilePath.GetInviteInfoPath()) == true)
		{
			SEBinaryReader binaryReader;
			
			if (Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetInviteInfoPath()))
			{
				if (LoadInviteInfo(binaryReader))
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
	/// A linear scan where the first record with the same ID decides the result. A record older
	/// than a day is removed and the method returns at once, so the foreach never continues after
	/// the list has changed.
	/// </summary>
	bool IsInvitedUser(string facebookID)
	{
		foreach (BF2FacebookInviteInfo invited in listInvited)
		{
			if (invited.facebookID.Equals(facebookID))
			{
				Debug.Log("Invite Debug" + facebookID +", " + invited.dateTime.ToLongDateString());
				Debug.Log("Invite Debug" + SEDateTime.UtcNow.ToLongDateString());
				
				// 24-hour limit on remembered invitations.
				TimeSpan ts = SEDateTime.UtcNow - invited.dateTime;
				if (ts.TotalDays < 1)
				{
					return true;
				}
				else
				{
					listInvited.Remove(invited);
					return false;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Removes exactly the handlers that Awake added, so a destroyed handler receives no plugin
	/// events.
	/// </summary>
	void OnDestroy()
	{
		FacebookManager.loginSucceededEvent -= AndroidFacebook_LoginSucceededEvent;
		FacebookManager.loginFailedEvent -= AndroidFacebook_LoginFailedEvent;
		FacebookManager.loggedOutEvent -= AndroidFacebook_LoggedOutEvent;
		FacebookManager.accessTokenExtendedEvent -= AndroidFacebook_AccessTokenExtendedEvent;
		FacebookManager.sessionInvalidatedEvent -= AndroidFacebook_SessionInvalidatedEvent;
		FacebookManager.dialogCompletedEvent -= AndroidFacebook_DialogCompletedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= AndroidFacebook_DialogCompletedWithUrlEvent;
		FacebookManager.dialogDidNotCompleteEvent -= AndroidFacebook_DialogDidNotCompleteEvent;
		FacebookManager.dialogFailedEvent -= AndroidFacebook_DialogFailedEvent;
		FacebookManager.customRequestReceivedEvent -= AndroidFacebook_CustomRequestReceivedEvent;
		FacebookManager.customRequestFailedEvent -= AndroidFacebook_CustomRequestFailedEvent;
		FacebookManager.publishPictureEvent -= AndroidFacebook_PublishPictureEvent;
		FacebookManager.requestFriendListCompleteEvent -= AndroidFacebook_RequestFriendListCompleteEvent;
		FacebookManager.requestFriendListFailedEvent -= AndroidFacebook_RequestFriendListFailedEvent;
		FacebookManager.friendRequestSuccessEvent -= AndroidFacebook_FriendRequestSuccessEvent;
		FacebookManager.friendRequestFailedEvent -= AndroidFacebook_FriendRequestFailedEvent;
		FacebookManager.publishStorySuccessEvent -= AndroidFacebook_PublishStorySuccessEvent;
		FacebookManager.publishStoryFailedEvent -= AndroidFacebook_PublishStoryFailedEvent;
		FacebookManager.checkFacebookPageLikeSuccessEvent -= AndroidFacebook_CheckFacebookPageLikeSuccessEvent;
		FacebookManager.checkFacebookPageLikeFailedEvent -= AndroidFacebook_CheckFacebookPageLikeFailedEvent;

		// While BF2Global.bOnApplicationQuit is set, shared keeps pointing at this instance.
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}

		shared = null;
	}
}
