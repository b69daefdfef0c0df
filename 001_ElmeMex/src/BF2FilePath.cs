/*
 * Holds asset folder prefixes and builds local save-file paths as Application.persistentDataPath,
 * a slash, an optional account or Facebook ID and a short suffix. RenameAllSaveFile uses these
 * paths to move per-account data from one ID to another by having each user-data singleton save
 * itself and then deleting the files under the old ID. It also saves JPEG images to an Android
 * photo album, declares a statically linked native album function, and writes and checks a save
 * timestamp against the file's last write time.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class BF2FilePath
{
	/// <summary>
	/// Suffixes appended to IDs to name save files; all files share persistentDataPath, so each
	/// suffix must stay distinct or two kinds of data would share one file. Files with no ID, such
	/// as account and settings, are just a slash plus the suffix.
	/// </summary>
	public static string userFishRecordPostfix				= "_a";
	public static string userStageInfoPostfix				= "_b";
	public static string userProfileInfoPostfix				= "_c";
	public static string account								= "_d";
	public static string userInventoryInfoPostfix			= "_e";
	public static string userAquariumInfoPostfix				= "_f";
	public static string settingInfo							= "_g";
	public static string androidSupport						= "_h";
	public static string userAchievementPostfix				= "_i";
	public static string userStagePlayingDataPostfix			= "_j";
	public static string userUseCoinDataInfoPostfix			= "_k";
	public static string userInAppPurchaseInfoPostfix		= "_l";
	public static string userMessengerCommunityPostfix		= "_m";
	public static string facebookFriendData					= "_o";
	public static string userStageRankingPostfix				= "_p";
	public static string userNoticeDataInfoPostfix			= "_q";
	public static string notificationRegisterPath			= "_r";
	public static string inviteInfoPath						= "_s";

	/// <summary>
	/// Folder prefixes ending in a slash, so an asset name can be appended directly.
	/// </summary>
	public static string BUILTIN                             = "DATA-BUILTIN/";
	public static string BUILTIN_UI_SPLIT                    = "DATA-BUILTIN/UI_SPLIT/";
	public static string BUILTIN_SHOP                        = "DATA-BUILTIN/SHOP/";
	
	public static string CHARACTER                           = "DATA/03_CHARACTERS/";
	public static string UI                                  = "DATA/07_UI/";
	public static string HUD                                 = "DATA/07_UI/HUD/";
	public static string EFFECT                              = "DATA/08_EFFECT/";
	public static string MINIGAME                            = "DATA/06_MINIGAME/";
	public static string MINIGAME_COMMON						= "DATA/MINIGAME_COMMON/";
	public static string PHOTOSTUDIO                         = "DATA/09_PHOTOSTUDIO/";
	public static string BAIT                                = "DATA/07_UI/BAIT/";
	public static string BUTTON                              = "DATA/07_UI/BUTTON/";
	public static string FISH                                = "DATA/04_FISH/";
	public static string SHOP                                = "DATA/10_SHOP/";
	public static string WORLDMAP                            = "DATA/01_WORLDMAP/";
	public static string WORLDMAP_BUTTONS                    = "DATA/01_WORLDMAP/WORLDMAP_BUTTONS/";
	public static string BUILTIN_INVENTORY                   = "DATA-BUILTIN/UI_SPLIT/INVENTORY/";
	
	public static string LOCALMAP							= "DATA/02_LOCALMAP/";
	public static string AQUARIUM							= "DATA/05_AQUARIUM/";
	public static string MESSENGER							= "DATA/07_UI/MESSENGER/";
	
	public static string EZGUI								= "Data-BuiltIn/EZGUI_IMAGE/";
	
	/// <summary>
	/// '__Internal' binds to a function linked into the app binary itself, so it resolves only on
	/// platforms where native plugins are linked statically.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "SEUtil_ImageSaveToAlbum")]
	public static extern void SEUtil_ImageSaveToAlbum(System.IntPtr jpgData, int length);
	
	public static string GetInviteInfoPath()
	{
		return Application.persistentDataPath+"/"+inviteInfoPath;
	}
	
	/// <summary>
	/// Example: facebookID '123' gives &lt;persistentDataPath&gt;/123_o.
	/// </summary>
	public static string GetFacebookFriendDataPath(string facebookID)
	{
		return Application.persistentDataPath+"/"+facebookID+facebookFriendData;
	}
	
	public static string GetAccountPath()
	{
		return Application.persistentDataPath+"/"+account;
	}
	
	public static string GetSettingInfoPath()
	{
		return Application.persistentDataPath+"/"+settingInfo;
	}
	
	public static string GetAndroidSupportPath()
	{
		return Application.persistentDataPath+"/"+androidSupport;
	}
	
	/// <summary>
	/// Every per-account getter follows one pattern: accountFileID 'A7' with the inventory suffix
	/// gives &lt;persistentDataPath&gt;/A7_e.
	/// </summary>
	public static string GetUserInventoryInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userInventoryInfoPostfix;
	}
	
	public static string GetUserProfileInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userProfileInfoPostfix;
	}
	
	public static string GetUserFishRecordPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userFishRecordPostfix;
	}
	
	public static string GetUserStageInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userStageInfoPostfix;
	}
	
	public static string GetUserAquariumInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userAquariumInfoPostfix;
	}
	
	public static string GetUserAchievementPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userAchievementPostfix;
	}
	
	public static string GetUserStagePlayingDataPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userStagePlayingDataPostfix;
	}
	
	public static string GetUserUseCoinDataInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userUseCoinDataInfoPostfix;
	}
	
	public static string GetUserInAppPurchaseInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userInAppPurchaseInfoPostfix;
	}
	
	public static string GetUserMessengerCommunityPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userMessengerCommunityPostfix;
	}
	
	/// <summary>
	/// The stage ID sits between account and suffix, one file per stage: 'A7' and stage 12 give
	/// &lt;persistentDataPath&gt;/A7_12_p.
	/// </summary>
	public static string GetUserStageRankingPath(string accountFileID, uint stageID)
	{
		return Application.persistentDataPath+"/"+accountFileID+"_"+stageID+userStageRankingPostfix;
	}
	
	public static string GetUserNoticeDataInfoPath(string accountFileID)
	{
		return Application.persistentDataPath+"/"+accountFileID+userNoticeDataInfoPostfix;
	}
	
	public static string GetNotificationRegisterPath()
	{
		return Application.persistentDataPath+"/"+notificationRegisterPath;
	}
	
	/// <summary>
	/// For each kind of user data, a non-empty toID makes the singleton save itself before the file
	/// under fromID is deleted; an empty toID skips every save, so the call only deletes fromID's
	/// files. Delete errors are swallowed, and only the profile one is logged. Which path
	/// SaveToLocal writes to is decided by each singleton, not here.
	/// </summary>
	public static void RenameAllSaveFile(string fromID, string toID)
	{
		Debug.Log("RenameAllSaveFile() from ID = " + fromID + ", toID = "+toID);
		
		if( toID.Length > 0 ) UserInventoryInfo.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserInventoryInfoPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserProfileInfo.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserProfileInfoPath(fromID));}
		catch (System.Exception ex)
		{Debug.Log(GetUserProfileInfoPath(fromID) + ", Delete Error Reason = " + ex.ToString());}
		
		if( toID.Length > 0 ) UserFishRecord.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserFishRecordPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserStageInfo.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserStageInfoPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserAquariumInfo.Shared().SaveToLocal();
		try {System.IO.File.Delete(GetUserAquariumInfoPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserAchievement.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserAchievementPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserStagePlayingData.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserStagePlayingDataPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserUseCoinDataInfo.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserUseCoinDataInfoPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserInAppPurchaseInfo.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserInAppPurchaseInfoPath(fromID));}
		catch {}
		
		if( toID.Length > 0 ) UserMessengerCommunity.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserMessengerCommunityPath(fromID));}
		catch {}
		
		System.Collections.Generic.List<BF2TableElementStage> arrElements	= new System.Collections.Generic.List<BF2TableElementStage>();
		// Ranking files are not re-saved: for every stage element in folder 3 of the BF_STAGE
		// table, subfolders included, only the ranking file under fromID is deleted.
		BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE,3).GetElementsIncludeSubFolder<BF2TableElementStage>(arrElements);
		foreach( BF2TableElementStage bf2TBLElement in arrElements )
		{
			try {System.IO.File.Delete(GetUserStageRankingPath(fromID, bf2TBLElement.UIID));}
			catch {}
		}
		
		if( toID.Length > 0 ) UserNoticeDataInfo.shared.SaveToLocal();
		try {System.IO.File.Delete(GetUserNoticeDataInfoPath(fromID));}
		catch {}
	}

	/// <summary>
	/// Encodes the texture to JPEG at quality 50 and passes the bytes with the album name to the
	/// Java object returned by the class's static instance method; the using block disposes the
	/// class handle afterwards.
	/// </summary>
	public static void SaveToPhotoAlbum(string albumName, Texture2D tex)
	{
		using(AndroidJavaClass cls_FileUtil = new AndroidJavaClass("com.elmemex.album.SavePhotoToAlbum"))
		{
			AndroidJavaObject obj_FileUtil = cls_FileUtil.CallStatic<AndroidJavaObject>("instance");

			JPGEncoder jpg = new JPGEncoder(tex, 50f);
			jpg.doEncoding();

			obj_FileUtil.Call<bool>("SaveToPhotoAlbum", albumName, jpg.GetBytes());
		}
	}

	/// <summary>
	/// Writes the current UTC time as Int64 ticks; LoadModifiedTime must read it at the same
	/// position in the stream.
	/// </summary>
	public static void SaveModifiedTime(System.IO.BinaryWriter bw)
	{
		bw.Write(SEDateTime.UtcNow.Ticks);
	}
	
	/// <summary>
	/// Compares the stored ticks with SEBinaryReader.lastWriteTimeUTC and accepts a gap under 60
	/// seconds either way: a value stored 45 s before the last write gives 45 and true; 120 s gives
	/// false plus a log line.
	/// </summary>
	public static bool LoadModifiedTime(SEBinaryReader br)
	{
		float difTime = (float)(SEBinaryReader.lastWriteTimeUTC.Subtract(new System.DateTime(br.ReadInt64()))).TotalSeconds;
		
		bool check = Mathf.Abs(difTime) < 60;
		if( !check ) Debug.Log("duplicated");
		return check;
	}


}
