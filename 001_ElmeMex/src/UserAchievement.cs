using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElmeMex.Game.BigFish2;
using UnityEngine;

/// <summary>
/// The player's completed achievements, kept in the user's achievement file. Newly completed ones
/// also wait in a list until a screen pops them to show their rewards, and in another until the
/// game server has given their rewards.
/// </summary>
public class UserAchievement : BFPacketHandler
{
	public static UserAchievement shared = null;

	// 암호화 하기 위한 랜덤값은 각각 User별로 계속 늘릴 것.
	int encryptSeed = 41877;

	List<uint>		listComplete				= new List<uint>();
	List<uint>		listRecentlyComplete		= new List<uint>();
	List<uint>		listNotRewarded				= new List<uint>();

	protected override void Awake()
	{
		base.Awake();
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
		listNotRewarded.Add(achievementID);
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
	/// Percent (0 to 100) of the table's achievements (folder 701, not the ranks' rewards) that is complete.
	/// </summary>
	public float GetfProgressComplete()
	{
		Hashtable hashAchievement = null;
		if (BF2Table.hashTableElement != null)
			hashAchievement = BF2Table.hashTableElement[(int)TABLE_ELEMENT_TYPE.ACHIEVEMENT];

		int nCount = 0;
		if (hashAchievement != null)
		{
			foreach (uint achievementID in hashAchievement.Keys)
			{
				if (achievementID / 1000000 == 701)
					nCount++;
			}
		}
		if (nCount == 0)
			return 0f;

		int nComplete = 0;
		foreach (uint achievementID in listComplete)
		{
			if (achievementID / 1000000 == 701 && hashAchievement.ContainsKey(achievementID))
				nComplete++;
		}
		return nComplete * 100f / nCount;
	}

	/// <summary>
	/// Reports each completed achievement whose reward the game server hasn't given yet (its reply
	/// takes it off the list), saves, and answers without waiting for the replies.
	/// </summary>
	public void SyncToServer(Action<bool> actionResult)
	{
		if (BFProxyServer.shared.Server.IsLogin)
		{
			foreach (uint achievementID in listNotRewarded)
				BFProxyServer.shared.Server.Me.AchieveMission(achievementID);
		}
		SaveToLocal();

		if (actionResult != null)
			actionResult(true);
	}

	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		// Given or refused, the server has answered for this achievement.
		if (code == NOTIFY_EVENT_CODE.ACHIEVE_MISSION && param1 != null && listNotRewarded.Remove((uint)param1))
			SaveToLocal();
	}

	//------------------------------------------------ save / load
	bool Save(BinaryWriter binaryWriter)
	{
		int versionNumber = 2;
		binaryWriter.Write(versionNumber);

		BF2FilePath.SaveModifiedTime(binaryWriter);
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);

		binaryWriter.Write(listComplete.Count);
		foreach (uint achievementID in listComplete)
			binaryWriter.Write(achievementID);
		binaryWriter.Write(listNotRewarded.Count);
		foreach (uint achievementID in listNotRewarded)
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
		listNotRewarded = new List<uint>();
		if (versionNumber >= 2)
		{
			count = binaryReader.ReadInt32();
			for (int i = 0; i < count; i++)
				listNotRewarded.Add(binaryReader.ReadUInt32());
		}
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

	protected override void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;

		base.OnDestroy();
		shared = null;
	}
}
