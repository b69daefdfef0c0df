using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's completed achievements, kept in the user's achievement file. Newly completed ones
/// also wait in a list until a screen pops them to show their rewards.
/// </summary>
public class UserAchievement : MonoBehaviour
{
	public static UserAchievement shared = null;

	// 암호화 하기 위한 랜덤값은 각각 User별로 계속 늘릴 것.
	int encryptSeed = 41877;

	List<uint>		listComplete				= new List<uint>();
	List<uint>		listRecentlyComplete		= new List<uint>();

	void Awake()
	{
		shared = this;

		LoadFromLocal();
	}

	public enACHIEVEMENT_STATE GetAchievementState(uint achievementID)
	{
		if (listComplete.Contains(achievementID))
			return enACHIEVEMENT_STATE.COMPLETE;

		return enACHIEVEMENT_STATE.PROGRESSING;
	}

	/// <summary>
	/// Returns false when the achievement was complete already; otherwise it is completed, queued
	/// for PopRecently_AchievementCompleteList and saved.
	/// </summary>
	public bool SetComplete(uint achievementID)
	{
		if (listComplete.Contains(achievementID))
			return false;

		listComplete.Add(achievementID);
		listRecentlyComplete.Add(achievementID);
		SaveToLocal();
		return true;
	}

	/// <summary>
	/// The achievements completed since the last call, oldest first. The list is emptied.
	/// </summary>
	public uint[] PopRecently_AchievementCompleteList()
	{
		uint[] arrComplete = listRecentlyComplete.ToArray();
		listRecentlyComplete.Clear();
		return arrComplete;
	}

	/// <summary>
	/// Percent (0 to 100) of the achievement table that is complete.
	/// </summary>
	public float GetfProgressComplete()
	{
		Hashtable hashAchievement = null;
		if (BF2Table.hashTableElement != null)
			hashAchievement = BF2Table.hashTableElement[(int)TABLE_ELEMENT_TYPE.ACHIEVEMENT];

		if (hashAchievement == null || hashAchievement.Count == 0)
			return 0f;

		int nComplete = 0;
		foreach (uint achievementID in listComplete)
		{
			if (hashAchievement.ContainsKey(achievementID))
				nComplete++;
		}
		return nComplete * 100f / hashAchievement.Count;
	}

	/// <summary>
	/// No request of the game server carries achievements: they live in the local save, which this
	/// writes before answering.
	/// </summary>
	public void SyncToServer(Action<bool> actionResult)
	{
		SaveToLocal();

		if (actionResult != null)
			actionResult(true);
	}

	//------------------------------------------------ save / load
	bool Save(BinaryWriter binaryWriter)
	{
		int versionNumber = 1;
		binaryWriter.Write(versionNumber);

		BF2FilePath.SaveModifiedTime(binaryWriter);
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);

		binaryWriter.Write(listComplete.Count);
		foreach (uint achievementID in listComplete)
			binaryWriter.Write(achievementID);
		return true;
	}

	bool Load(SEBinaryReader binaryReader)
	{
		int versionNumber = binaryReader.ReadInt32();
		if (versionNumber < 1)
			return false;

		if (BF2FilePath.LoadModifiedTime(binaryReader) == false)
			return false;

		if (AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false)
			return false;

		List<uint> listLoaded = new List<uint>();
		int count = binaryReader.ReadInt32();
		for (int i = 0; i < count; i++)
			listLoaded.Add(binaryReader.ReadUInt32());

		listComplete = listLoaded;
		return true;
	}

	public void SaveToLocal()
	{
		// Nothing is written while there is no account, because the file path comes from it.
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return;

		if (Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserAchievementPath(AccountInfo.shared.GetAccountFileID())) == false)
		{
			Debug.LogError("UserAchievement Write Failed!");
		}
	}

	public bool LoadFromLocal()
	{
		string strPath = BF2FilePath.GetUserAchievementPath(AccountInfo.shared.GetAccountFileID());
		if (File.Exists(strPath) == false)
			return false;

		bool bLoaded = false;
		SEBinaryReader binaryReader;
		if (Cryptography.DecryptFile(out binaryReader, strPath))
		{
			try
			{
				bLoaded = Load(binaryReader);
			}
			catch (EndOfStreamException)
			{
			}
			binaryReader.Close();
		}

		if (bLoaded == false)
			Debug.LogError("UserAchievement LoadFromLocal Failed!");
		return bLoaded;
	}

	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		shared = null;
	}
}
