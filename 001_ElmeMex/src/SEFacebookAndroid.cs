/*
 * Implements the Facebook interface on Android by forwarding each call to Java plugin singletons
 * fetched by class name in Awake. The static plugin fields are shared by every instance and must
 * be set before any other method runs. Graph responses come back through FacebookManager: the
 * caller's delegate is stored there before the request is sent, and the request handle is stored
 * after. Friend data is read one field at a time through static plugin calls. Profile pictures are
 * handled by WWWProfilePicture, not the plugin.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SEFacebookAndroid : MonoBehaviour , SEFacebookInterface
{
	private static AndroidJavaObject _facebookPlugin ;
	private static AndroidJavaObject _facebookCachePlugin ;
	
	void Awake()
	{
		Debug.Log("SEFacebookAndroid Start");

		// Each plugin lookup has its own try block, so a failure to load the login plugin still
		// lets the cache plugin load. Exceptions are only logged.
		try
		{
			using (AndroidJavaClass pluginClass=new AndroidJavaClass("com.facebook.android.UnityPlugin"))
			{
				if(pluginClass == null)
				{
					Debug.Log("com.facebook.android.UnityPlugin pluginClass is null");
				}
				else
				{
					Debug.Log("try get com.facebook.android.UnityPlugin");
				}
				_facebookPlugin = pluginClass.CallStatic<AndroidJavaObject>( "instance" );
			}

		}catch(System.Exception exception)
		{
			Debug.Log(exception.ToString());
		}

		if(_facebookPlugin == null)
		{
			Debug.Log("com.facebook.android.UnityPlugin is null");
		}


		try
		{
			using (AndroidJavaClass pluginClass=new AndroidJavaClass("com.elmemex.facebookCache.FacebookCachePlugin"))
			{
				if(pluginClass == null)
				{
					Debug.Log("com.facebook.android.FacebookCachePlugin pluginClass is null");
				}
				else
				{
					Debug.Log("try get com.facebook.android.FacebookCachePlugin");
				}
				_facebookCachePlugin = pluginClass.CallStatic<AndroidJavaObject>( "instance" );
			}
		}
		catch(System.Exception exception)
		{
			Debug.Log(exception.ToString());
		}
	}

	public bool isValidSession()
	{
		return _facebookPlugin.Call<bool>("isValidSession");
	}

	public void extendAccessToken()
	{}


	public bool LoginWithPermission(string[] permissions)
	{
		return _facebookPlugin.Call<bool>("Facebook_TryLogin" , new object[]{ permissions });
	}
	public string getAccessToken()
	{
		return _facebookPlugin.Call<string>("GetAccessToken");
	}

	/// <summary>
	/// The delegate is stored in FacebookManager before the plugin call. The int handle the plugin
	/// returns is then passed to FacebookManager as well.
	/// </summary>
	public void requestGraph(string graphCommand , System.Action<enFACEBOOK_ERROR_CODE , enFACEBOOK_ERROR_SUB_CODE , string , Dictionary<string , string>> delegateResponse )
	{
		FacebookManager.shared.SetNewGraphResponse(delegateResponse);
		int		handle = _facebookPlugin.Call<int>("graphRequest" , graphCommand);
		FacebookManager.shared.SetGraphResponse(handle);
	}

	public bool publishPicture(string message , byte[] picture)
	{

		return _facebookPlugin.Call<bool>("publishPicture" , message , picture);
	}

	public void requestFriendList()
	{
		_facebookPlugin.Call("requestFriendList");
	}

	/// <summary>
	/// Reads the friend count, then the ID, name and updated time for each index from 0 to count-1.
	/// Any exception, including a timestamp that DateTime.Parse rejects, throws away the entries
	/// already read and returns an empty array.
	/// </summary>
	public Facebook_FriendData[] getFriendListFromPlugin()
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);


		Facebook_FriendData[]		friendListData;

		try
		{
			int			friendCount = _facebookPlugin.CallStatic<int>("getFriendCount");
			
			friendListData = new Facebook_FriendData[friendCount];
			
			for(int i = 0; i < friendListData.Length; i ++)
			{
				friendListData[i] = new Facebook_FriendData();
				
				friendListData[i].id = _facebookPlugin.CallStatic<string>("getFriendID" , i);
				friendListData[i].name = _facebookPlugin.CallStatic<string>("getFriendName" , i);
				
				string		strUpdatedTime = _facebookPlugin.CallStatic<string>("getFriendUpdatedTime" , i);
				friendListData[i].dateUpdatedTime = System.DateTime.Parse(strUpdatedTime);
			}
		}
		catch
		{
			friendListData = new Facebook_FriendData[0];
		}

		return	friendListData;
	}
	public void requestFacebookProfilePicture(string facebookID, Facebook_ProfilePictureLoadInterface obj)
	{
		WWWProfilePicture.RequestUserProfilePicture( facebookID );
	}
	public Texture getFacebookProfilePicture(string facebookID)
	{
		return WWWProfilePicture.GetUserProfilePicture(facebookID);
	}
	
	/// <summary>
	/// Joins the IDs with commas and no trailing separator, so ["11","22","33"] becomes "11,22,33".
	/// A null array sends an empty string. The third plugin argument is always an empty string.
	/// </summary>
	public void friendRequestForUsers(string message , string[] facebookIDs)
	{
		System.Text.StringBuilder		strBld = new System.Text.StringBuilder();
		
		if(facebookIDs != null)
		{
			for(int i = 0;i < facebookIDs.Length; i ++)
			{
				strBld.Append(facebookIDs[i]);
				if(i+1 < facebookIDs.Length)
				{
					strBld.Append(",");
				}
			}
		}
		
		_facebookPlugin.Call( "friendRequestForUsers" , message , strBld.ToString() , "");
	}
	
	public void publishStory(string message , string link, string urlPicture)
	{
		_facebookPlugin.Call("publishStory" , message , link , urlPicture);
	}
	
	public void OpenFacebookPage( string pageID )
	{
		_facebookPlugin.Call("openFacebookPage" , pageID);
	}
	
	public void CheckFacebookPageLike( string pageID )
	{
		_facebookPlugin.Call("checkFacebookPageLike" , pageID);
	}
	public void Logout()
	{
		_facebookPlugin.Call("Logout");
	}
	
}
