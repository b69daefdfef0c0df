using UnityEngine;

/// <summary>
/// The game's global settings and flags. One instance lives in the first scene and survives every
/// scene change; the scene sets its prefab and data fields.
/// </summary>
public class BF2Global : MonoBehaviour
{
	public static BF2Global shared = null;

	/// <summary>
	/// Set when the application quits, so OnDestroy handlers can skip their teardown.
	/// </summary>
	public static bool bOnApplicationQuit = false;

	/// <summary>
	/// The market this build is sold on: it picks the store, the server's product version and the
	/// items of an offline start.
	/// </summary>
	public static enSERVICE_MARKET serviceMarket = enSERVICE_MARKET.GOOGLE;

	/// <summary>
	/// A commercial (release) build talks to the live server and logs less; this is a development
	/// build, which talks to the test server.
	/// </summary>
	public static bool bIsCommercial = false;

	/// <summary>
	/// This build is the free edition; the paid edition is a separate product of the market.
	/// </summary>
	protected readonly bool bPaidVersion = false;

	/// <summary>
	/// Game code of this game at the server-list (GLS) server.
	/// </summary>
	public static int server_gameCode = 1;

	/// <summary>
	/// The game's Facebook page; empty while the build names none.
	/// </summary>
	public static string facebookPageID = string.Empty;

	/// <summary>
	/// Animations and timers count frames at this rate (frames per second).
	/// </summary>
	public const int GAME_FRAME = 30;

	/// <summary>
	/// The layout the screens are drawn in; the cameras stretch it over the real screen.
	/// </summary>
	public const float ScreenW = 960f;
	public const float ScreenH = 640f;

	//------------------------------------------------ table ids
	/// <summary>
	/// The item that unlocks one more inventory tab.
	/// </summary>
	public const uint BUY_TAB_ITEM_CODE = 509000020;

	/// <summary>
	/// A table id divided by COUPON_BUY_TABLE_ID_ZERO gives its equip sub type; discount coupons are
	/// EVENT_DCCOUPON.
	/// </summary>
	public const uint COUPON_BUY_TABLE_ID_ZERO = 10000;
	public const uint COUPON_BUY_TABLE_ID_NUMBER = (uint)enTABLE_EQUIP_SUB.EVENT_DCCOUPON;

	/// <summary>
	/// The player's own food that is always there; it can't be switched off.
	/// </summary>
	public const uint ITEM_TABLE_ID_DEFAULT_FOOD_USER = 504010010;

	/// <summary>
	/// Slots of one inventory tab (a 4x3 page), and the most of one item a slot holds.
	/// </summary>
	public const int INVENTORY_ONE_TAB_ITEM_MAX_COUNT = 12;
	public const int INVENTORY_ONE_ITEM_MAX_COUNT = 999;

	/// <summary>
	/// Input layers of effects that take touches.
	/// </summary>
	public enum INPUT_TYPE_EFFECT_EVENT
	{
		STAR_LEVELUP_NOTICE = 1100
	}

	//------------------------------------------------ set by the scene
	/// <summary>
	/// The user data object (UserPlayData), made anew by LoadingManager.
	/// </summary>
	public GameObject prefab_UserPlayData = null;

	/// <summary>
	/// The game table and the sound table. When the scene sets none, they are read from Resources
	/// (strTablePath, strSoundTablePath).
	/// </summary>
	public TextAsset textAsset_table = null;
	public TextAsset textAsset_sound = null;

	public const string strTablePath = "DATA-BUILTIN/TABLE/TABLE";
	public const string strSoundTablePath = "DATA-BUILTIN/TABLE/SOUND";

	/// <summary>
	/// This game's page at its market, for reviews and updates.
	/// </summary>
	public string strReviewURL = string.Empty;

	/// <summary>
	/// A super user plays every stage; players never are one.
	/// </summary>
	public readonly bool SuperUser = false;

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);
		// The guarded values (GoodDay) of each kind in use read and write through these tables.
		GoodDay<int>.InitPattern();
		GoodDay<uint>.InitPattern();

		if (textAsset_table == null)
			textAsset_table = Resources.Load(strTablePath) as TextAsset;
		if (textAsset_sound == null)
			textAsset_sound = Resources.Load(strSoundTablePath) as TextAsset;
	}

	void Start()
	{
		// The settings kept from the last run; the device's language where there are none.
		SettingInfo.shared.UpdateLanaguage(SettingInfo.shared.languageCode);
	}

	void OnApplicationQuit()
	{
		bOnApplicationQuit = true;
	}

	public bool isCommercial()
	{
		return bIsCommercial;
	}

	public bool isPaidVersion()
	{
		return bPaidVersion;
	}

	/// <summary>
	/// On Facebook's own market (the canvas app) the player is always signed in to Facebook, so no
	/// guest account is offered.
	/// </summary>
	public bool isFacebookID_BuiltIn()
	{
		return serviceMarket == enSERVICE_MARKET.FACEBOOK;
	}

	/// <summary>
	/// Devices with little memory get lighter title art: under 1 GB is low, under 512 MB very low.
	/// </summary>
	public static bool isLowDevice()
	{
		return SystemInfo.systemMemorySize < 1024;
	}

	public static bool isLowLowDevice()
	{
		return SystemInfo.systemMemorySize < 512;
	}

	/// <summary>
	/// The photo studio needs a camera on the device.
	/// </summary>
	public bool bCameraSupport
	{
		get { return WebCamTexture.devices.Length > 0; }
	}

	public string GetReviewURL()
	{
		return strReviewURL;
	}

	/// <summary>
	/// Opens the update address the server list names.
	/// </summary>
	public void OpenAppUpdate()
	{
		Application.OpenURL(GLSLoader.shared.GetUpdateURL());
	}

	/// <summary>
	/// The GUI root of the scene that is up (the first one found), or null while there is none.
	/// </summary>
	public PlayObjectBase GetCurrentGUICustum()
	{
		// An EZ GUI screen (the shop) over a scene's GUI takes the popups, which then get touches before its controls.
		if (PlayObjectRootGUI.shared != null)		return PlayObjectRootGUI.shared;
		if (GUIStageCustum.shared != null)			return GUIStageCustum.shared;
		if (GUIWorldMapCustum.shared != null)		return GUIWorldMapCustum.shared;
		if (GUIMainMenuCustum.shared != null)		return GUIMainMenuCustum.shared;
		if (GUICharacterSelectCustum.shared != null)	return GUICharacterSelectCustum.shared;
		if (GUITutorialCustum.shared != null)		return GUITutorialCustum.shared;
		if (GUISettingCustum.shared != null)		return GUISettingCustum.shared;
		if (GUIUserInfoCustum.shared != null)		return GUIUserInfoCustum.shared;
		if (GUIWallOfFishCustum.shared != null)		return GUIWallOfFishCustum.shared;
		if (GUIPhotoStudioCustum.shared != null)	return GUIPhotoStudioCustum.shared;
		if (GUIPhotoTakeShotCustum.shared != null)	return GUIPhotoTakeShotCustum.shared;
		return null;
	}

	void OnDestroy()
	{
		if (bOnApplicationQuit)
			return;

		shared = null;
	}
}
