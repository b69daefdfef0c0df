/*
 * Turns string callbacks from the Facebook native side into static C# events, and for login, graph
 * and friend-list replies first pops the matching marker from GUIGlobalWaitingServerResponse. A
 * graph reply arrives as a start, then pairs of key and value messages, then an end or an error
 * message, all tagged with a hash code before the first '|'; the pieces are collected per hash and
 * handed to a callback staged by SetNewGraphResponse and bound by SetGraphResponse.
 * Profile-picture requests wait in a queue, and when a picture loads or fails, every waiter for
 * that ID gets a texture and the ID at the queue head is requested next. Friend records are cached
 * by ID for WWWProfilePicture.
 */
using System;
using UnityEngine;
using System.Collections.Generic;




/// <summary>
/// One queued picture request, pairing an ID with the object that receives the texture; one ID may
/// appear several times with different objects.
/// </summary>
public class Facebook_WaitingProfilePicture
{
    public string facebookID;
    public Facebook_ProfilePictureLoadInterface obj;
}
/// <summary>
/// A cached friend record; dateUpdatedTime starts at tick 0, which never marks a cached picture
/// file as outdated in WWWProfilePicture.
/// </summary>
public class Facebook_FriendData
{
    public string id;
    public string name = string.Empty;
    public DateTime dateUpdatedTime = new DateTime( 0 );
}
public class FacebookManager : MonoBehaviour
{
	// This callback is fired when a login completes
	public static event Action loginSucceededEvent;
	/// <summary>
	/// Raised with the SDK's error string, passed on unchanged.
	/// </summary>
	public static event Action<string> loginFailedEvent;
	
	// This callback is fired when the user logs out
	public static event Action loggedOutEvent;
	
	// This callback is fired when the user's access token is extended
	public static event Action<DateTime> accessTokenExtendedEvent;
	public static event Action failedToExtendTokenEvent;
	
	// This callback is fired when the user's session is invalidated
	public static event Action sessionInvalidatedEvent;
	
	
	// Dialog callbacks
	public static event Action dialogCompletedEvent;
	public static event Action<string> dialogFailedEvent;
	public static event Action dialogDidNotCompleteEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<object> customRequestReceivedEvent;
	public static event Action<string> customRequestFailedEvent;
	
	public static event Action<bool> publishPictureEvent;
    public static event Action requestFriendListCompleteEvent;
    public static event Action requestFriendListFailedEvent;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy unless the application is quitting; WWWProfilePicture
	/// reads dicFriendData through it.
	/// </summary>
	public static FacebookManager shared;
	
	//이미지나 데이터 받아오는 중이면 체크
	protected internal bool	bWaitingRequestProfilePictureResponse = false;

    /// <summary>
    /// Keyed by friend id; UpdateFriends replaces whole records rather than merging fields.
    /// </summary>
    protected internal Dictionary<string, Facebook_FriendData> dicFriendData = new Dictionary<string, Facebook_FriendData>();
    /// <summary>
    /// Works as a FIFO queue: after each load or failure only the head entry's ID is requested
    /// next.
    /// </summary>
    private List<Facebook_WaitingProfilePicture> listWaitingProfilePicture = new List<Facebook_WaitingProfilePicture>();
    /// <summary>
    /// Per hash code, the key/value strings received between graphReciveStart and graphReciveEnd.
    /// </summary>
    private Dictionary<int, Dictionary<string, string>> dicGraphData = new Dictionary<int, Dictionary<string, string>>();
    /// <summary>
    /// Last key received for each hash; a value message is stored under it, so each key message
    /// must come before its value.
    /// </summary>
    private Dictionary<int, string> dicGraphCurrentKey = new Dictionary<int, string>();
    /// <summary>
    /// Callbacks bound to a hash code by SetGraphResponse; each is removed after it is called once.
    /// </summary>
    private Dictionary<int, Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string, Dictionary<string, string>>> dicDelegateResponse = new Dictionary<int, Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string, Dictionary<string, string>>>();

    /// <summary>
    /// Staged callback; if a reply arrives whose hash has no bound callback, this one answers it
    /// and is then cleared.
    /// </summary>
    private Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string, Dictionary<string, string>> newDelegateResponse = null;

    public static event Action friendRequestSuccessEvent;
    public static event Action friendRequestFailedEvent;
    public static event Action publishStorySuccessEvent;
    public static event Action publishStoryFailedEvent;
	public static event Action<bool> checkFacebookPageLikeSuccessEvent;
	public static event Action checkFacebookPageLikeFailedEvent;
	
	void Awake()
	{
		// Renames the GameObject to the type name, "FacebookManager", so it can be found by that
		// name.
		gameObject.name = GetType().ToString();
		
		shared = this;
		
		// Keeps the manager, its queues and its caches alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	// These methods are called back from the Facebook SDKs
	public void facebookLoginSucceeded( string empty )
	{
		Debug.Log( "facebookLoginSucceeded" );

        // The LOGIN marker is popped on both success and failure, so the waiting indicator clears
        // either way.
        if ( GUIGlobalWaitingServerResponse.Shared() != null) GUIGlobalWaitingServerResponse.Shared().PopResponse( enFACEBOOK_REPONSE_ID.LOGIN );
	
		if( loginSucceededEvent != null )
			loginSucceededEvent();
	}
	
	public void facebookLoginDidFail( string error )
	{
		Debug.Log( "facebookLoginDidFail = " + error );

        if (GUIGlobalWaitingServerResponse.Shared() != null) GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.LOGIN);
		
		if( loginFailedEvent != null )
			loginFailedEvent( error );
	}
	
	public void facebookDidLogout( string empty )
	{
		Debug.Log( "facebookDidLogout" );
		if( loggedOutEvent != null )
			loggedOutEvent();
	}
	
	/// <summary>
	/// The argument is Unix time in seconds, parsed as a double; for example "3600" gives the epoch
	/// plus one hour, as a Utc value. Parsing happens only when there is a subscriber, and a
	/// non-numeric string makes double.Parse throw.
	/// </summary>
	public void facebookDidExtendToken( string secondsSinceEpoch )
	{
		if( accessTokenExtendedEvent != null )
		{
			var secs = double.Parse( secondsSinceEpoch );
			var epoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			var expiresAt = epoch.AddSeconds( secs );
			accessTokenExtendedEvent( expiresAt );
		}
	}
	
	public void facebookFailedToExtendToken( string empty )
	{
		if( failedToExtendTokenEvent != null )
			failedToExtendTokenEvent();
	}
	
	public void facebookSessionInvalidated( string empty )
	{
		if( sessionInvalidatedEvent != null )
			sessionInvalidatedEvent();
	}
	
	
	// Dialog callbacks
	public void facebookDialogDidComplete( string empty )
	{
		if( dialogCompletedEvent != null )
			dialogCompletedEvent();
	}
	
	public void facebookDialogDidCompleteWithUrl( string url )
	{
		if( dialogCompletedWithUrlEvent != null )
			dialogCompletedWithUrlEvent( url );
	}
	
	public void facebookDialogDidNotComplete( string empty )
	{
		if( dialogDidNotCompleteEvent != null )
			dialogDidNotCompleteEvent();
	}
	
	public void facebookDialogDidFailWithError( string error )
	{
		if( dialogFailedEvent != null )
			dialogFailedEvent( error );
	}
	
	public void facebookCustomRequestDidFail( string error )
	{
		if( customRequestFailedEvent != null )
			customRequestFailedEvent( error );
	}

    /// <summary>
    /// The message is just the hash code, and a non-integer is ignored. Starting again with the
    /// same hash clears the values gathered so far, while an existing current key is kept rather
    /// than reset.
    /// </summary>
    public void graphReciveStart(string hashCode)
    {
        Debug.Log("graphReciveStart");

        int iHashCode = 0;
        if( int.TryParse( hashCode , out iHashCode ) == false )
        {
            return ;
        }

        if( dicGraphData.ContainsKey( iHashCode ) == false )
        {
            dicGraphData.Add( iHashCode , new Dictionary<string, string>() );

        }
        else
        {
            dicGraphData[ iHashCode ].Clear();
        }        
        
        if (dicGraphCurrentKey.ContainsKey(iHashCode) == false)
        {
            dicGraphCurrentKey.Add( iHashCode , string.Empty );
        }
    }

    /// <summary>
    /// The format is "hash|key", split at the first '|' only, so the key may itself contain '|';
    /// for example "42|name" sets the current key of request 42 to "name". It is ignored if no
    /// start was seen for that hash.
    /// </summary>
    public void graphReciveKey(string key)
    {
        Debug.Log("graphReciveKey = " + key);

        int iFirstSeperateIndex = key.IndexOf( '|' );
        if (iFirstSeperateIndex == -1)
        {
            return;
        }

        string strHashCode = key.Substring(0, iFirstSeperateIndex);


        int iHashCode = 0;
        if (int.TryParse(strHashCode, out iHashCode) == false)
        {
            return;
        }

        if (dicGraphCurrentKey.ContainsKey(iHashCode) == false)
        {
            return;
        }
                
        dicGraphCurrentKey[iHashCode] = key.Remove(0, iFirstSeperateIndex + 1);

    }

    /// <summary>
    /// The format is "hash|value", stored under the hash's current key; a later value for the same
    /// key overwrites the earlier one. For example, after "42|name", the message "42|abc" gives
    /// {name: abc} for request 42.
    /// </summary>
    public void graphReciveValue(string values)
    {
        Debug.Log("graphReciveValue = " + values);

        int iFirstSeperateIndex = values.IndexOf('|');
        if (iFirstSeperateIndex == -1)
        {
            return;
        }

        string strHashCode = values.Substring(0, iFirstSeperateIndex);


        int iHashCode = 0;
        if (int.TryParse(strHashCode, out iHashCode) == false)
        {
            return;
        }

        if (dicGraphCurrentKey.ContainsKey(iHashCode) == false)
        {
            return;
        }
                
        // This relies on graphReciveStart having created both dictionaries for the hash, since
        // only dicGraphCurrentKey is checked.
        if (dicGraphData[iHashCode].ContainsKey(dicGraphCurrentKey[iHashCode]) == false)
        {
            dicGraphData[iHashCode].Add(dicGraphCurrentKey[iHashCode], values.Remove(0, iFirstSeperateIndex + 1));
        }
        else
        {
            dicGraphData[iHashCode][dicGraphCurrentKey[iHashCode]] = values.Remove(0, iFirstSeperateIndex + 1);
        }

        Debug.Log("FacebookManager : Insert " + dicGraphCurrentKey[iHashCode] + " = " + dicGraphData[iHashCode][dicGraphCurrentKey[iHashCode]]);
    }

    /// <summary>
    /// The REQUEST_GRAPH marker is popped before any parsing, so even a malformed end clears it. A
    /// bound callback is preferred over the staged one; error code UNKNOWN with a null message
    /// signals success. Afterwards both per-hash entries are removed, so data with no callback is
    /// dropped.
    /// </summary>
    public void graphReciveEnd(string hashCode)
    {
        Debug.Log("graphReciveEnd");

        if (GUIGlobalWaitingServerResponse.Shared() != null) GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.REQUEST_GRAPH);


        int iHashCode = 0;
        if (int.TryParse(hashCode, out iHashCode) == false)
        {
            return;
        }

        if (dicGraphData.ContainsKey(iHashCode) == false)
        {
            return;
        }

        if (dicDelegateResponse.ContainsKey(iHashCode) == false && newDelegateResponse != null)
        {
            newDelegateResponse(enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN, null, dicGraphData[iHashCode]);
            newDelegateResponse = null;
        }
        else if (dicDelegateResponse.ContainsKey(iHashCode) == true)
        {
            dicDelegateResponse[iHashCode](enFACEBOOK_ERROR_CODE.UNKNOWN, enFACEBOOK_ERROR_SUB_CODE.UNKNOWN, null, dicGraphData[iHashCode]);
            dicDelegateResponse.Remove(iHashCode);
        }
        
        dicGraphData.Remove( iHashCode );
        dicGraphCurrentKey.Remove(iHashCode);
    }

    /// <summary>
    /// The format is "hash|code|subcode|message"; for example "42|190|463|text" gives code 190 and
    /// subcode 463, cast to the enums, with message "text". The message is whatever follows the
    /// third '|', so it may contain more '|'. A missing separator or a non-integer field drops the
    /// error silently, after the marker has been popped.
    /// </summary>
    void graphReciveError(string error)
    {
        Debug.Log("graphReciveError = " + error);


        if ( GUIGlobalWaitingServerResponse.Shared() != null ) GUIGlobalWaitingServerResponse.Shared().PopResponse( enFACEBOOK_REPONSE_ID.REQUEST_GRAPH );


        int iFirstSeperateIndex = error.IndexOf('|');
        if (iFirstSeperateIndex == -1)
        {
            return;
        }

        string strHashCode = error.Substring(0, iFirstSeperateIndex);
        int iHashCode = 0;
        if (int.TryParse(strHashCode, out iHashCode) == false)
        {
            return;
        }
        
        error = error.Remove(0, iFirstSeperateIndex + 1);
        iFirstSeperateIndex = error.IndexOf('|');
        if (iFirstSeperateIndex == -1)
        {
            return;
        }

        string strErrorCode = error.Substring(0, iFirstSeperateIndex);
        int iErrorCode = 0;
        if (int.TryParse(strErrorCode, out iErrorCode) == false)
        {
            return;
        }
        
        error = error.Remove(0, iFirstSeperateIndex + 1);
        iFirstSeperateIndex = error.IndexOf('|');
        if (iFirstSeperateIndex == -1)
        {
            return;
        }

        string strErrorSubCode = error.Substring(0, iFirstSeperateIndex);
        int iErrorSubCode = 0;
        if (int.TryParse(strErrorSubCode, out iErrorSubCode) == false)
        {
            return;
        }
        
        error = error.Remove(0, iFirstSeperateIndex + 1);

        // Same choice of callback as graphReciveEnd, but the data argument is null and the message
        // carries the error text.
        if (dicDelegateResponse.ContainsKey(iHashCode) == false && newDelegateResponse != null)
        {
            newDelegateResponse((enFACEBOOK_ERROR_CODE)iErrorCode, (enFACEBOOK_ERROR_SUB_CODE)iErrorSubCode, error, null);
            newDelegateResponse = null;
        }
        else if (dicDelegateResponse.ContainsKey(iHashCode) == true)
        {
            dicDelegateResponse[iHashCode]((enFACEBOOK_ERROR_CODE)iErrorCode, (enFACEBOOK_ERROR_SUB_CODE)iErrorSubCode, error, null);
            dicDelegateResponse.Remove(iHashCode);
        }
    }

    /// <summary>
    /// The first step of a two-step registration: the callback is only staged here and is not tied
    /// to any request yet.
    /// </summary>
    public void SetNewGraphResponse(Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string, Dictionary<string, string>> delegateResponse)
    {
        newDelegateResponse = delegateResponse;
    }

    /// <summary>
    /// Binds the staged callback to this hash, replacing any earlier binding, and always clears the
    /// staged slot; if nothing was staged, an existing binding stays as it is.
    /// </summary>
    public void SetGraphResponse(int ihashCode)
    {
        if (newDelegateResponse != null)
        {
            if (dicDelegateResponse.ContainsKey(ihashCode) == false)
            {
                dicDelegateResponse.Add(ihashCode, newDelegateResponse);
            }
            else
            {
                dicDelegateResponse[ihashCode] = newDelegateResponse;
            }
        }

        newDelegateResponse = null;
    }

	/// <summary>
	/// A string that bool.TryParse cannot read is reported as false.
	/// </summary>
	public void publishPictureResult( string strBooleanResult )
	{
		bool bResult = false;
		bool.TryParse( strBooleanResult , out bResult );

		if( publishPictureEvent != null ) publishPictureEvent( bResult );
	}
	
    public void RequestFriendListError(string error)
    {
        if (GUIGlobalWaitingServerResponse.Shared() != null) GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.FRIENDLIST);

        if (requestFriendListFailedEvent != null)
            requestFriendListFailedEvent();
    }

    public void RequestFriendListSuccess( string msg )
    {
        if (GUIGlobalWaitingServerResponse.Shared() != null) GUIGlobalWaitingServerResponse.Shared().PopResponse(enFACEBOOK_REPONSE_ID.FRIENDLIST);

        if (requestFriendListCompleteEvent != null)
            requestFriendListCompleteEvent();
    }
    /// <summary>
    /// On failure, every waiter for this ID receives the built-in default ranking picture, and then
    /// the next queued ID is requested.
    /// </summary>
    public void FacebookProfilePictureFailed(string facebookID)
    {
        bWaitingRequestProfilePictureResponse = false;

        SPRITE_DATA.SpriteData bmp = SprMotManager.GetSprPtr( 0, SprMotManager.GetSpriteDataIdx( 0, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/DEFAULT_USER_PIC.ISP" ) );


        // The loop runs over an array snapshot, because removing from the list inside a foreach
        // over that list would throw.
        Facebook_WaitingProfilePicture[] arrWaitingProfilePicture = listWaitingProfilePicture.ToArray();

        foreach (Facebook_WaitingProfilePicture waitingProfilePictureData in arrWaitingProfilePicture)
        {
            if (waitingProfilePictureData.facebookID.Equals(facebookID))
            {
                waitingProfilePictureData.obj.FacebookProfilePictureLoaded(facebookID, bmp.textures[0]);

                listWaitingProfilePicture.Remove(waitingProfilePictureData);
            }
        }

        if (listWaitingProfilePicture.Count > 0)
        {
            // Continues the chain with the ID at the queue head, passing null as the second
            // argument.
            SEFacebook.shared.requestFacebookProfilePicture(listWaitingProfilePicture[0].facebookID, null);
        }
    }

    /// <summary>
    /// Fetches the texture from SEFacebook.shared for this ID, then goes through the same delivery
    /// path as a texture that is passed in directly.
    /// </summary>
    public void FacebookProfilePictureLoaded(string facebookID)
    {
        FacebookProfilePictureLoaded(facebookID, SEFacebook.shared.getFacebookProfilePicture(facebookID));
    }


    public void FacebookProfilePictureLoaded( string facebookID, Texture tex )
    {
        bWaitingRequestProfilePictureResponse = false;

        // A missing texture is replaced with the default ranking picture.
        if (tex == null)
        {
            SPRITE_DATA.SpriteData bmp = SprMotManager.GetSprPtr( 0, SprMotManager.GetSpriteDataIdx( 0, BF2FilePath.BUILTIN_UI_SPLIT + "RANKING/DEFAULT_USER_PIC.ISP" ) );
            tex = bmp.textures[ 0 ];
        }

        if (tex == null)
        {
            // If even the default is missing, only the queue head is dropped (it may be a
            // different ID) and no further request is made.
            if (listWaitingProfilePicture.Count > 0)
            {
                listWaitingProfilePicture.RemoveAt(0);
            }

            return;
        }

        Facebook_WaitingProfilePicture[] arrWaitingProfilePicture = listWaitingProfilePicture.ToArray();

        foreach (Facebook_WaitingProfilePicture waitingProfilePictureData in arrWaitingProfilePicture)
        {
            if (waitingProfilePictureData.facebookID.Equals(facebookID))
            {
                waitingProfilePictureData.obj.FacebookProfilePictureLoaded(facebookID, tex);

                listWaitingProfilePicture.Remove(waitingProfilePictureData);
            }
        }

        if (listWaitingProfilePicture.Count > 0)
        {
            SEFacebook.shared.requestFacebookProfilePicture(listWaitingProfilePicture[0].facebookID, null);
        }
    }
    
	public bool GetbWaitingProfilePictureWithFacebookID(string facebookID)
	{
        foreach( Facebook_WaitingProfilePicture x in listWaitingProfilePicture )
        {
            if( x.facebookID.Equals( facebookID ) )
            {
                return true;
            }
        }

        return false;
	}
    
    public void AddWaitingProfilePicture(string facebookID, Facebook_ProfilePictureLoadInterface obj)
    {
        // Removing an existing identical pair first keeps each (ID, object) pair at most once and
        // moves it to the tail. No request is started here.
        DelWaitingProfilePicture(facebookID, obj);

        Facebook_WaitingProfilePicture newData = new Facebook_WaitingProfilePicture();
        newData.facebookID = facebookID;
        newData.obj = obj;

        listWaitingProfilePicture.Add(newData);
    }

	/// <summary>
	/// The object is compared by reference and the ID by string equality; only entries matching
	/// both are removed.
	/// </summary>
	public void DelWaitingProfilePicture(string facebookID, Facebook_ProfilePictureLoadInterface obj)
    {
        Facebook_WaitingProfilePicture[] tempArray = listWaitingProfilePicture.ToArray();

        foreach( Facebook_WaitingProfilePicture x in tempArray )
        {
            if( x.obj == obj && x.facebookID.Equals( facebookID ) )
            {
                listWaitingProfilePicture.Remove( x );
            }
        }
    }

	/// <summary>
	/// Removes every entry for this object, whatever its ID, so all its pending pictures are
	/// dropped.
	/// </summary>
	public void DelWaitingProfilePicture( Facebook_ProfilePictureLoadInterface obj )
    {
        Facebook_WaitingProfilePicture[] tempArray = listWaitingProfilePicture.ToArray();

        foreach( Facebook_WaitingProfilePicture x in tempArray )
        {
            if( x.obj == obj )
            {
                listWaitingProfilePicture.Remove( x );
            }
        }
    }
	public int CountWaitingProfilePicture()
	{
		return listWaitingProfilePicture.Count;
	}

    /// <summary>
    /// Consumes a leading Int32 before the fields; the order id, name, then a tick count as Int64
    /// must match the order in which the data was written.
    /// </summary>
    public Facebook_FriendData Load(SEBinaryReader binaryReader)
    {
        int dataSize = binaryReader.ReadInt32();

        return new Facebook_FriendData()
        {
            id = binaryReader.ReadString(),
            name = binaryReader.ReadString(),
            dateUpdatedTime = new DateTime( binaryReader.ReadInt64() )
        };
    }

    /// <summary>
    /// Inserts or replaces each record by id, so when an id appears twice in the array, the later
    /// record wins. A null id makes the Dictionary throw.
    /// </summary>
    public void UpdateFriends(Facebook_FriendData[] friends)
    {
        foreach (Facebook_FriendData friend in friends)
        {
            if (dicFriendData.ContainsKey(friend.id) == false)
            {
                dicFriendData.Add(friend.id, friend);
            }
            else
            {
                dicFriendData[friend.id] = friend;
            }
        }
    }
    
	public void publishStory_Success( string msg )
	{
		Debug.Log( "publishStory_Success" );

		if( publishStorySuccessEvent != null )
			publishStorySuccessEvent();
	}


	public void publishStory_Failed( string msg )
	{
		Debug.Log( "publishStory_Failed" );

		if( publishStoryFailedEvent != null )
			publishStoryFailedEvent();
	}
	
	
	public void facebookRequestForUsers_Success( string msg )
	{
		Debug.Log( "facebookRequestForUsers_Success" );
		
		if( friendRequestSuccessEvent != null )
			friendRequestSuccessEvent();
	}
	
	public void facebookRequestForUsers_Failed( string msg )
	{
		Debug.Log( "facebookRequestForUsers_Failed" );
		
		if( friendRequestFailedEvent != null )
			friendRequestFailedEvent();
	}
	
	/// <summary>
	/// A string that bool.TryParse cannot read still raises the success event, with the value
	/// false.
	/// </summary>
	public void CheckFacebookPageLikeSuccess( string msg )
    {
		bool bIsLike = false;
		if (bool.TryParse(msg, out bIsLike) == false)
        {
			bIsLike = false;
		}

		if( checkFacebookPageLikeSuccessEvent != null )
			checkFacebookPageLikeSuccessEvent( bIsLike );
	}

	public void CheckFacebookPageLikeFailed( string msg )
	{
		if( checkFacebookPageLikeFailedEvent != null )
			checkFacebookPageLikeFailedEvent();
	}
	
	void OnApplicationPause( bool paused )
	{
		if( !paused )
		{

		}
	}
	
	/// <summary>
	/// When BF2Global.bOnApplicationQuit is set, shared is left as it is; otherwise it is cleared,
	/// and a later Awake installs the new instance.
	/// </summary>
	void OnDestroy()
	{
        if (BF2Global.bOnApplicationQuit == true)
        {
            return;
        }

        shared = null;
	}
}
