using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using ElmeMex.Game.BigFish2;

/// <summary>
/// The player's account: its type and id, whether the server has validated it, and the server's
/// serial number for it. Kept in the account file (BF2FilePath.GetAccountPath) and read back in
/// Awake. Every user save file is named after GetAccountFileID, so each account has its own.
/// </summary>
public class AccountInfo : MonoBehaviour
{
	public static AccountInfo shared = null;

	protected enACCOUNT_TYPE	accountType		= enACCOUNT_TYPE.NONE;
	protected string			strAccountID	= string.Empty;
	protected bool				bValidate		= false;
	public uint					userSN			= 0;

	public enACCOUNT_TYPE AccountType
	{
		get { return accountType; }
	}

	void Awake()
	{
		shared = this;
		DontDestroyOnLoad(gameObject);

		LoadFromLocal();
	}

	public string GetAccountID()
	{
		return strAccountID;
	}

	/// <summary>
	/// The account id with the characters a file name can't hold turned into '_'. Empty while there
	/// is no account.
	/// </summary>
	public string GetAccountFileID()
	{
		if (accountType == enACCOUNT_TYPE.NONE)
			return string.Empty;

		char[] arrInvalid = Path.GetInvalidFileNameChars();
		StringBuilder sb = new StringBuilder(strAccountID.Length);
		foreach (char c in strAccountID)
			sb.Append(Array.IndexOf(arrInvalid, c) >= 0 ? '_' : c);
		return sb.ToString();
	}

	/// <summary>
	/// When the account changes, the user data in memory moves with it: it is saved under the new
	/// account's files and the old account's files are deleted (BF2FilePath.RenameAllSaveFile). A
	/// change to NONE only deletes them; a change from NONE moves only what a login has brought.
	/// </summary>
	public void SetAccount(enACCOUNT_TYPE accountType_, string strAccountID_)
	{
		string strFromFileID = GetAccountFileID();

		accountType = accountType_;
		strAccountID = strAccountID_ == null ? string.Empty : strAccountID_;
		SaveToLocal();

		string strToFileID = GetAccountFileID();
		if (strFromFileID != strToFileID && UserInventoryInfo.shared != null && (strFromFileID.Length > 0 || BFProxyServer.shared.Server.IsLogin))
		{
			BF2FilePath.RenameAllSaveFile(strFromFileID, strToFileID);
		}
	}

	public void SetbValidate(bool bValidate_)
	{
		bValidate = bValidate_;
		SaveToLocal();
	}

	/// <summary>
	/// Leaves the account. With bGotoMainTitle the game goes back to the title with its user data
	/// made anew, where a new account is created.
	/// </summary>
	public void Logout(bool bGotoMainTitle)
	{
		userSN = 0;
		bValidate = false;
		SetAccount(enACCOUNT_TYPE.NONE, string.Empty);

		if (bGotoMainTitle)
		{
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE, true);
		}
	}

	public User MakeUserForLogin()
	{
		User user = new User();
		user.TypeCode = (accountType == enACCOUNT_TYPE.FACEBOOK) ? USER_TYPE_CODE.FACEBOOK : USER_TYPE_CODE.GUEST;
		user.UserID = strAccountID;
		user.Pwd = GetMakingPassword(strAccountID);
		return user;
	}

	/// <summary>
	/// The player never types a password: it is made from the account id (the first 32 hex digits
	/// of the SHA-256 of its UTF-8 bytes), so the same id always logs in with the same one.
	/// </summary>
	public static string GetMakingPassword(string strAccountID_)
	{
		byte[] arrHash = SHA256.HashData(Encoding.UTF8.GetBytes(strAccountID_ == null ? string.Empty : strAccountID_));
		return Convert.ToHexString(arrHash, 0, 16).ToLowerInvariant();
	}

	//------------------------------------------------ save file check
	/// <summary>
	/// Each user save file carries this account's id, mixed with the file's own seed, so a file
	/// copied in from another account fails LoadEncryptID_PreventDataVerify.
	/// </summary>
	public void SaveEncryptID_PreventDataVerify(int encryptSeed, BinaryWriter binaryWriter)
	{
		binaryWriter.Write(MakeEncryptID(encryptSeed));
	}

	public bool LoadEncryptID_PreventDataVerify(int encryptSeed, SEBinaryReader binaryReader)
	{
		return binaryReader.ReadInt32() == MakeEncryptID(encryptSeed);
	}

	// FNV-1a over the account file id, started from the seed.
	int MakeEncryptID(int encryptSeed)
	{
		uint uHash = 2166136261u ^ (uint)encryptSeed;
		foreach (char c in GetAccountFileID())
		{
			uHash ^= c;
			uHash *= 16777619u;
		}
		return (int)uHash;
	}

	//------------------------------------------------ save / load
	bool Save(BinaryWriter binaryWriter)
	{
		int versionNumber = 1;
		binaryWriter.Write(versionNumber);

		binaryWriter.Write((int)accountType);
		binaryWriter.Write(strAccountID);
		binaryWriter.Write(bValidate);
		binaryWriter.Write(userSN);
		return true;
	}

	bool Load(SEBinaryReader binaryReader)
	{
		int versionNumber = binaryReader.ReadInt32();
		if (versionNumber < 1)
			return false;

		accountType = (enACCOUNT_TYPE)binaryReader.ReadInt32();
		strAccountID = binaryReader.ReadString();
		bValidate = binaryReader.ReadBoolean();
		userSN = binaryReader.ReadUInt32();
		return true;
	}

	public void SaveToLocal()
	{
		if (Cryptography.EncryptAndWrite(Save, BF2FilePath.GetAccountPath()) == false)
		{
			Debug.LogError("AccountInfo Write Failed!");
		}
	}

	public bool LoadFromLocal()
	{
		string strPath = BF2FilePath.GetAccountPath();
		if (File.Exists(strPath) == false)
			return false;

		SEBinaryReader binaryReader;
		if (Cryptography.DecryptFile(out binaryReader, strPath) == false)
			return false;

		bool bLoaded = false;
		try
		{
			bLoaded = Load(binaryReader);
		}
		catch (EndOfStreamException)
		{
		}
		binaryReader.Close();

		if (bLoaded == false)
		{
			accountType = enACCOUNT_TYPE.NONE;
			strAccountID = string.Empty;
			bValidate = false;
			userSN = 0;
		}
		return bLoaded;
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}
