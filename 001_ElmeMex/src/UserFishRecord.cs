/*
 * Keeps the player's fish catch record, loading it on Awake from an encrypted file for the current
 * account and saving it back there. Stage-detail, stage-update and single-play-result server
 * events set a pending flag and enable the component. FixedUpdate then waits until the server
 * waiting screen is hidden, clears the flag and disables itself. It then rebuilds the record from
 * the server's stage box and saves it locally. Saving is skipped while the account type is NONE.
 */
using ElmeMex.Game.BigFish2;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class UserFishRecord : BFPacketHandler {
	
	public static UserFishRecord shared = null;
	private bool NOTIFY_STAGE_UPDATED = false;
	
	private FishRecord fishRecord = new FishRecord();
	public FishRecord FishRecord { get { return fishRecord; } }

	protected override void Awake()
	{
		base.Awake();
		
		shared = this;
		LoadFromLocal();
	}
	public void SaveToLocal()
	{
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return;

		// FishRecord.Save is passed as the callback that writes the data to be encrypted.
		if (Cryptography.EncryptAndWrite(FishRecord.Save, BF2FilePath.GetUserFishRecordPath(AccountInfo.shared.GetAccountFileID())))
		{
			Debug.Log("UserFishRecord Write Scuccess");
		}
		else
		{
			Debug.LogError("UserFishRecord Write Failed!");
		}
	}
	
	public bool LoadFromLocal()
	{
		bool bResult = false;
		
		if (File.Exists(BF2FilePath.GetUserFishRecordPath(AccountInfo.shared.GetAccountFileID())))
		{
			SEBinaryReader binaryReader;
			if (Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetUserFishRecordPath(AccountInfo.shared.GetAccountFileID())))
			{
				if (FishRecord.Load(binaryReader))
				{
					Debug.Log("UserFishRecord LoadFromLocal Success");
					bResult = true;
				}
	
				binaryReader.Close();
			}
			else
			{
				Debug.LogError("UserFishRecord LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not UserFishRecord");
		}
		
		return bResult;
	}

	void FixedUpdate()
	{
		if (GUIGlobalWaitingServerResponse.Shared().IsHide())
		{
			if (NOTIFY_STAGE_UPDATED)
			{
				// Disabling stops FixedUpdate until the next matching server event enables the
				// component again.
				enabled = false;
				NOTIFY_STAGE_UPDATED = false;
				
				LoadFromServer();
			}
		}
	}
	
	void LoadFromServer()
	{
		Debug.Log("UserFishRecord - LoadFromServer");
		
		StageBox stageBox = BFProxyServer.shared.Server.StageBox;
		
		if (stageBox == null)
			return;
		
		Stage[] stages = new Stage[stageBox.Stages.Count];
		stageBox.Stages.Values.CopyTo(stages, 0);
		
		// Starts from an empty record, so the counts summed below come only from server data and
		// not from the locally loaded record.
		fishRecord = new FishRecord();
		
		foreach (Stage stage in stages)
		{
			foreach (RepFish fish in stage.RepFishes.Values)
			{
				UserFishCatchInfo userFishCatchInfo = fishRecord.GetFishCatchInfo(fish.FishCode);
		
				// A fish code that appears in several stages adds each stage's count to one entry.
				userFishCatchInfo.catchCount += (int)fish.Count;

				stUserFishInfo fishInfo = new stUserFishInfo();
				// The record's own ID, folded as GetFishCatchInfo keys it, so a reload finds it.
				fishInfo.fishID = userFishCatchInfo.maxFishInfo.fishID;
				// Server values are in hundredths: 1250 becomes 12.5.
				fishInfo.fWeight = (float)fish.WeightMax / 100f;
				fishInfo.fLength = (float)fish.LengthMax / 100f;
				// The server grade is one higher than the enum value, so grade 1 maps to enum
				// value 0.
				fishInfo.grade = (enFISH_GRADE)(fish.FishGradeMax-1);

				// Keeps the best fish across all stages, as judged by isBetterFish.
				if (fishInfo.isBetterFish(userFishCatchInfo.maxFishInfo))
					userFishCatchInfo.maxFishInfo = fishInfo;
			}
		}
		
		SaveToLocal();
	}
	
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);

		switch (code)
		{
			case NOTIFY_EVENT_CODE.GET_STAGE_DETAIL:
			case NOTIFY_EVENT_CODE.NOTIFY_STAGE_UPDATED:
			case NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT:
				enabled = true;
				NOTIFY_STAGE_UPDATED = true;
				break;
		}
	}

	protected override void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit == true)
			return;

		base.OnDestroy();
		
		shared = null;
	}
}
