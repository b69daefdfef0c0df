/*
 * Wraps the Facebook SDK: one-time initialisation, login, Graph queries, friend list, app
 * requests, feed posts, photo uploads and page-like checks. Each outcome goes to
 * FacebookManager.shared through its success or failure methods. Each request is an FB call with a
 * private callback that parses result.Text with MiniJSON and sends errors, parse failures or error
 * keys down the failure path. Calls that need publish permission store their arguments in fields,
 * request the permission through FB.Login, then use and clear those fields in the login callback.
 * A coroutine fills the static facebookTime, keeping device UTC time when it fails.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;
using Mono.Xml;
using System;
using System.Security;

public class SEFacebook : MonoBehaviour
{
	public static string locale;
	static public bool bFriendListOn = false;
	public static System.DateTime facebookTime;
	
	public static SEFacebook shared = null;
	
	bool bInitComplete = false;
	bool bInitCalled = false;
	
	Facebook_FriendData[] friendDATAs = new Facebook_FriendData[0];
	/// <summary>
	/// Holds only the latest requestGraph callback, so a second request made before the first reply
	/// replaces it and both replies reach the newer caller.
	/// </summary>
	Action<enFACEBOOK_ERROR_CODE,enFACEBOOK_ERROR_SUB_CODE,string,Dictionary<string, object>>	actionAPI;
	
	/// <summary>
	/// Static count of failed server-time attempts; GetFacebookServerTimePrivate retries only while
	/// it stays below 2.
	/// </summary>
	static int tryCount;
	
	void Awake() {
		shared = this;
		// The component stays disabled until SetInit runs once the SDK has finished initialising.
		this.enabled = false;
		DontDestroyOnLoad(this.gameObject);
		Init();
	}
	
	public void Init()
	{
		// bInitCalled turns every call after the first FB.Init into a no-op, including the one
		// made on each level load.
		if( bInitCalled )
		{
			return;
		}
		
		Debug.Log("SEFacebook::Init");
		bInitCalled = true;
		FB.Init(SetInit, OnHideUnity);
	}
	
	void OnLevelWasLoaded(){
		Init();
	}
	
	private void SetInit()
	{
		Debug.Log("SEFacebook::SetInit");
		
		this.enabled = true;

		// The PlayerPrefs flag is saved before publishing, so the install event is published at
		// most once per stored preferences.
		if(PlayerPrefs.GetInt("facebook_installed",0) == 0)
		{
			Debug.Log("facebook_installed");
			PlayerPrefs.SetInt("facebook_installed", 1); 
			PlayerPrefs.Save();
			FB.PublishInstall(null);
		}
		
		if (FB.IsLoggedIn)
		{
			FbDebug.Log("Already logged in");
		}
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		FbDebug.Log("OnHideUnity");
		// Pauses game time while the SDK's UI hides the game, and restores normal speed when the
		// game is shown again.
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	// Login ---------------------------------------------------------
	public bool LoginWithPermission (string[] permissions)
	{
		// Joins permissions with commas, so {a, b} becomes "a,b"; an empty array gives an empty
		// string.
		string sPermission = string.Empty;
		bool bFirst = true;
		foreach( string strPermission in permissions )
		{
			if( bFirst == false )
			{
				sPermission += ",";
			}
			sPermission += strPermission;
			
			bFirst = false;
		}
		
		FB.Login(sPermission, LoginCallback);

		// Always returns true; the real outcome arrives later through LoginCallback.
		return true;
	}
	
	void LoginCallback(FBResult result)
	{
		FbDebug.Log("LoginCallback");
		
		if (FB.IsLoggedIn)
		{
			FacebookManager.shared.facebookLoginSucceeded( string.Empty );
			// A successful login immediately requests the friend list.
			requestFriendList();
		}
		else
		{
			// The failure message joins the SDK error and the raw response text with a separator.
			FacebookManager.shared.facebookLoginDidFail( result.Error + " | " + result.Text);
		}
	}
	//----------------------------------------------------------------
	
	
	
	// Session -------------------------------------------------------
	public bool isValidSession ()
	{
		return FB.IsLoggedIn;
	}
	
	public void extendAccessToken ()
	{
	}
	//----------------------------------------------------------------
	
	
	
	// Access ---------------------------------------------------------
	public string getAccessToken()
	{
		return FB.AccessToken;
	}
	//----------------------------------------------------------------
	
	// Userdata -------------------------------------------------------
	public void requestGraph(string graphDescription, Action<enFACEBOOK_ERROR_CODE,
	                         enFACEBOOK_ERROR_SUB_CODE,string,Dictionary<string, object>> delegateResponse) {
		actionAPI = delegateResponse;
		
		Dictionary<string, string> myParameter = new Dictionary<string, string>();
		
		// Pushes a waiting marker when the waiting UI exists; APIResult pops the same id.
		if(GUIGlobalWaitingServerResponse.Shared() != null)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.REQUEST_GRAPH);
		}
		FB.API(graphDescription, HttpMethod.GET, APIResult, myParameter);
	}
	
	void APIResult(FBResult result)
	{
		if(GUIGlobalWaitingServerResponse.Shared() != null)
		{
			GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.REQUEST_GRAPH);
		}
		
		// Unparsable or empty text becomes an empty dictionary, while a JSON array or other
		// non-object value becomes null through the as cast below.
		object dict = null;
		try
		{
			dict = Json.Deserialize(result.Text);
		}
		catch {
		}
		
		if (dict == null)
		{
			dict = new Dictionary<string, object>();
		}
		Dictionary<string, object> resultDictionary = dict as Dictionary<string, object>;
		
		// Both paths pass UNKNOWN codes; only the error string, which is null on success, tells
		// the caller which case happened.
		if( result.Error != null)
		{
			if( actionAPI != null )
			{
				actionAPI.Invoke(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN, result.Error, resultDictionary);
			}
		}
		else
		{
			if( actionAPI != null )
			{
				actionAPI.Invoke(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN, null, resultDictionary);
			}
		}
	}
	//----------------------------------------------------------------
	
	
	
	public void Logout() {
		Debug.Log("SEFacebook LogOut");
		bFriendListOn = false;
		FB.Logout();
	}
	
	public void requestFriendList()
	{
		// When bFriendListOn is true, success is reported at once and the stored friendDATAs is
		// reused without a new request.
		if( bFriendListOn == true )
		{
			FacebookManager.shared.RequestFriendListSuccess(string.Empty);
		}
		else
		{
			if(GUIGlobalWaitingServerResponse.Shared() != null)
			{
				GUIGlobalWaitingServerResponse.Shared().PushResponse(enFACEBOOK_REPONSE_ID.FRIENDLIST);
			}
			FB.API("me/friends", HttpMethod.GET, APIResult_FriendList, new Dictionary<string, string>());
		}
	}
	
	void APIResult_FriendList(FBResult result)
	{
		if( result.Error != null)
		{
			FacebookManager.shared.RequestFriendListError( result.Error );
		}
		else
		{
			object dict = null;
			try
			{
				dict = Json.Deserialize(result.Text);
			}
			catch {
				FacebookManager.shared.RequestFriendListError( string.Empty );
				return;
			}

			if (dict == null)
			{
				dict = new Dictionary<string, object>();
			}
			Dictionary<string, object> resultDictionary = dict as Dictionary<string, object>;
			
			// Expects a data list of objects with id and name entries. Each entry becomes one
			// Facebook_FriendData in the same order, replacing the previous array.
			List<object> data = (List<object>)resultDictionary["data"];
			
			friendDATAs = new Facebook_FriendData[data.Count];
			int nIndex = 0;
			foreach (object dateItem in data)
			{
				friendDATAs[nIndex] = new Facebook_FriendData();
				Dictionary<string, object> dateItemDictionary = dateItem as Dictionary<string, object>;
				friendDATAs[nIndex].id   = dateItemDictionary["id"].ToString();
				friendDATAs[nIndex].name = dateItemDictionary["name"].ToString();
				nIndex++;
			}
			
			FacebookManager.shared.RequestFriendListSuccess( string.Empty );
		}
		
	}
	
	/// <summary>
	/// Returns the array filled by the last successful friend-list reply, or an empty array before
	/// any reply.
	/// </summary>
	public Facebook_FriendData[] getFriendListFromPlugin()
	{
		return friendDATAs;
	}
	
	//Info Picture --------------------------------------------------
	public void requestFacebookProfilePicture(string facebookID, Facebook_ProfilePictureLoadInterface obj)
	{
		// A null obj still lets the download start but registers no listener.
		if( obj != null )
		{
			FacebookManager.shared.AddWaitingProfilePicture(facebookID, obj);
		}

		// While FacebookManager's waiting flag is set, a call only registers its listener and
		// starts no new download.
		if( FacebookManager.shared.bWaitingRequestProfilePictureResponse == false )
		{
			FacebookManager.shared.bWaitingRequestProfilePictureResponse = true;
			WWWProfilePicture.RequestUserProfilePicture(facebookID);
		}
	}
	
	public Texture getFacebookProfilePicture(string facebookID)
	{
		return WWWProfilePicture.GetUserProfilePicture(facebookID);
	}
	//----------------------------------------------------------------
	
	
	// Action ---------------------------------------------------------
	public void friendRequestForUsers(string message, string[] facebookIDs)
	{
		// Sends an app request to the given ids, passing 5 as the maximum number of recipients;
		// the result arrives in friendRequest_Result.
		FB.AppRequest(message , facebookIDs, string.Empty, null, 5, string.Empty, "MEGA Fishing", friendRequest_Result);
	}
	
	void friendRequest_Result(FBResult result)
	{
		if( result.Error != null)
		{
			FacebookManager.shared.facebookRequestForUsers_Failed( string.Empty );
		}
		else
		{
			object dict = null;
			try
			{
				dict = Json.Deserialize(result.Text);
			}
			catch {
				FacebookManager.shared.facebookRequestForUsers_Failed( string.Empty );
				return;
			}
			
			if (dict == null)
			{
				dict = new Dictionary<string, object>();
			}
			Dictionary<string, object> resultDictionary = dict as Dictionary<string, object>;
			
			// Success needs a "to" key and none of error, cancelled or error_code. The reported
			// value is the recipient count as a string, so three ids give "3".
			if( resultDictionary.ContainsKey("error") == true
			   || resultDictionary.ContainsKey("cancelled") == true
			   || resultDictionary.ContainsKey("to") == false
			   || resultDictionary.ContainsKey("error_code") == true)
			{
				FacebookManager.shared.facebookRequestForUsers_Failed( string.Empty );
			}
			else
			{
				List<object> data = (List<object>)resultDictionary["to"];
				FacebookManager.shared.facebookRequestForUsers_Success( data.Count.ToString() );
			}
		}
	}
	//----------------------------------------------------------------
	
	
	
	
	string publishStory_message;
	string publishStory_link;
	string publishStory_urlPicture;
	public void publishStory(string message, string link, string urlPicture)
	{
		publishStory_message = message;
		publishStory_link = link;
		publishStory_urlPicture = urlPicture;
		// Requests publish_actions first; publishStory_Permission then posts the feed using the
		// stored arguments.
		FB.Login("publish_actions", publishStory_Permission);
	}
	
	private void publishStory_Permission(FBResult result)
	{
		if(FB.IsLoggedIn && result.Error == null)
		{
			FB.Feed(linkCaption:"MEGA Fishing", linkDescription:publishStory_message, link:publishStory_link, picture:publishStory_urlPicture, callback: PublishStory_Result);
		}
		else
		{
			FacebookManager.shared.publishStory_Failed( string.Empty );
		}
		
		// The stored arguments are cleared after either branch, because FB.Feed has already
		// received them.
		publishStory_message = null;
		publishStory_urlPicture = null;
		publishStory_link = null;
	}
	
	void PublishStory_Result(FBResult result)
	{
		if( result.Error != null)
		{
			FacebookManager.shared.publishStory_Failed( string.Empty );
		}
		else
		{
			object dict = null;
			try
			{
				dict = Json.Deserialize(result.Text);
			}
			catch {
				FacebookManager.shared.publishStory_Failed( string.Empty );
				return;
			}
			
			if (dict == null)
			{
				dict = new Dictionary<string, object>();
			}
			Dictionary<string, object> resultDictionary = dict as Dictionary<string, object>;
			
			// A cancelled dialog or an error key counts as failure even when the SDK reports no
			// error.
			if( resultDictionary.ContainsKey("error") == true
			   || resultDictionary.ContainsKey("cancelled") == true
			   || resultDictionary.ContainsKey("error_code") == true )
			{
				FacebookManager.shared.publishStory_Failed( string.Empty );
			}
			else
			{
				FacebookManager.shared.publishStory_Success( string.Empty );
			}
		}
	}
	
	
	public void OpenFacebookPage (string pageID)
	{
		// Reaches a Java plugin singleton through AndroidJavaClass, which targets Android; the
		// using block disposes the class reference.
		using(AndroidJavaClass objUnitySupportPlugin = new AndroidJavaClass("com.elmemex.support.UnitySupportPlugin"))
		{
			if( objUnitySupportPlugin == null )
			{
				Debug.Log("com.elmemex.support.UnitySupportPlugin is null");
				return;
			}
			
			AndroidJavaObject objInstance = objUnitySupportPlugin.CallStatic<AndroidJavaObject>("instance");
			
			objInstance.Call("openFacebookPage", pageID);
		}
	}
	
	//Page Like ------------------------------------------------------
	public void CheckFacebookPageLike(string pageID)
	{
		checkPageLikeID = pageID;
		FB.API("/me/likes/" + pageID, HttpMethod.GET, APIResult_PageLike, new Dictionary<string, string>());
	}
	
	string checkPageLikeID = string.Empty;
	void APIResult_PageLike(FBResult result)
	{
		if( result.Error != null)
		{
			FacebookManager.shared.CheckFacebookPageLikeFailed( string.Empty );
		}
		else
		{
			object dict = null;
			try
			{
				dict = Json.Deserialize(result.Text);
			}
			catch {
				FacebookManager.shared.CheckFacebookPageLikeFailed( string.Empty );
				return;
			}
			
			if (dict == null)
			{
				dict = new Dictionary<string, object>();
			}
			Dictionary<string, object> resultDictionary = dict as Dictionary<string, object>;
			
			List<object> data = (List<object>)resultDictionary["data"];
			// Any entry in the data list means the page is liked. An empty list reports failure,
			// so the caller gets the same failure call for "not liked" as for a request error.
			if( data.Count > 0 )
			{
				FacebookManager.shared.CheckFacebookPageLikeSuccess("true");
			}
			else
			{
				FacebookManager.shared.CheckFacebookPageLikeFailed( string.Empty );
			}
		}
	}
	
	
	
	//Publish Photo ---------------------------------------------------
	public bool publishPicture(string message, byte[] picture)
	{
		publishPicture_message = message;
		publishPicture_picture = picture;
		// Returns true at once; as with publishStory, the upload waits for the permission
		// callback.
		FB.Login("publish_actions", publishPicture_Permission);
		return true;
	}
	
	byte[] publishPicture_picture;
	string publishPicture_message;
	private void publishPicture_Permission(FBResult result)
	{
		if(FB.IsLoggedIn && result.Error == null)
		{
			// Builds a multipart form: the message goes in both the name and message fields, with
			// a fixed caption and link and the bytes under image. The form is then posted to the
			// user's photos.
			WWWForm form = new WWWForm();
			form.AddField("name", publishPicture_message);
			form.AddField("caption", "MEGA Fishing");
			form.AddField("link", "http://www.torbevio.com");
			form.AddField("message", publishPicture_message);
			form.AddBinaryData("image",publishPicture_picture);
			FB.API("/me/photos/", HttpMethod.POST, APIResult_PublishPicture, form);
		}
		else
		{
			// A permission failure is reported through publishStory_Failed, not
			// publishPictureResult.
			FacebookManager.shared.publishStory_Failed( string.Empty );
		}
		
		publishPicture_message = null;
		publishPicture_picture = null;
	}

	private void APIResult_PublishPicture(FBResult result)
	{
		// Reports the strings "true" or "false" rather than a bool.
		if(FB.IsLoggedIn && result.Error == null)
		{
			FacebookManager.shared.publishPictureResult("true");
		}
		else
		{
			FacebookManager.shared.publishPictureResult("false");
		}
	}
	//----------------------------------------------------------------
	
	
	// Server Time ----------------------------------------------------
	public void GetFacebookServerTime()
	{
		StartCoroutine("GetFacebookServerTimePrivate");
	}
	
	IEnumerator GetFacebookServerTimePrivate()
	{
		bool bSuccess = false;
		// Device UTC time is the fallback value kept when the query fails.
		facebookTime = System.DateTime.UtcNow;
		
		WWW wwwGraph = new WWW("https://api.facebook.com/method/fql.query?query=SELECT+now%28%29+FROM+link_stat+WHERE+url+%3D+%271.2%27&format=xml");
		yield return wwwGraph;
		
		if( !string.IsNullOrEmpty(wwwGraph.error) )
		{
			Debug.Log("time error");
		}
		else
		{
			try
			{
				SecurityParser xmlDoc = new SecurityParser();
				xmlDoc.LoadXml(wwwGraph.text);
				SecurityElement elementRoot = xmlDoc.ToXml();
				if( elementRoot != null )
				{
					SecurityElement element = elementRoot.SearchForChildByTag("link_stat");
					// A missing link_stat element throws and lands in the catch; a null anon text
					// leaves the fallback time in place.
					string strResult = element.SearchForChildByTag("anon").Text;
					if( strResult != null )
					{
						// The reply is in Unix seconds: epoch ticks plus seconds × 10,000,000
						// ticks per second, so 86400 lands exactly one day after the epoch.
						facebookTime = new System.DateTime(new System.DateTime(1970, 1, 1).Ticks + long.Parse(strResult) * 10000000L);
						Debug.Log("Current Time = " + facebookTime.ToLongDateString());
						bSuccess = true;
					}
				}
			}
			catch {
				Debug.Log("time error");
			}
		}
		
		wwwGraph.Dispose();
		
		if( bSuccess == false )
		{
			// Retries once after a failure. Because tryCount is static, once two attempts have
			// failed, any later call makes only a single attempt.
			tryCount++;
			if( tryCount < 2 )
			{
				StartCoroutine("GetFacebookServerTimePrivate");
			}
		}
	}
	//----------------------------------------------------------------
}
