using UnityEngine;

/// <summary>
/// The player's registration for notifications: the server user it is for and the language of its
/// texts. bFishLifeEventOn is set when a fish life notification has reached the player; the main
/// menu shows the event and clears it.
/// </summary>
public class SENotificationManager : MonoBehaviour
{
	public static SENotificationManager shared = null;

	public bool		bFishLifeEventOn	= false;

	protected uint	userKey				= 0;
	protected byte	localeCode			= 0;

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The server's serial number of the logged-in user.
	/// </summary>
	public void SetUserKey(uint userKey_)
	{
		userKey = userKey_;
	}

	public void SetLocaleCode(byte localeCode_)
	{
		localeCode = localeCode_;
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}
