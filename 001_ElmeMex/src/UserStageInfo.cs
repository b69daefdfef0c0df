/*
 * Keeps the player's per-stage progress and queued minigame results in memory, stores them in an
 * encrypted per-account file, and reconciles them with the server. Awake publishes the instance
 * through shared and loads the local file. GetStageInfo folds any stage ID onto its multiple of
 * ten and creates records on demand. SyncMinigameToServer and ServerEventHandler send queued
 * minigame results one per round trip, then pull best scores back. Stage notifications arm
 * FixedUpdate, which reloads stage data from the server once the waiting overlay hides, and every
 * server import ends with SaveToLocal.
 */
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine;
using CyleDor.Utility;
using CyleDor.Ranking.Prilevik.Comm2Prilevik;
using ElmeMex.Game.BigFish2;
using NOTIFY_EVENT_CODE = ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE;


public class UserStageInfo : BFPacketHandler
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, except during application quit.
	/// </summary>
	static public UserStageInfo shared = null;

	private Dictionary<uint, UserStagePlayInfo> dicStagePlayInfo = new Dictionary<uint, UserStagePlayInfo>();
	/// <summary>
	/// First-in, first-out queue of results the server has not yet accepted; only index 0 is sent,
	/// and it is removed only after the server answers.
	/// </summary>
	private List<MinigameResultHistroy> listMinigameResultHistory = new List<MinigameResultHistroy>();

	protected internal UserStageTheme_1_CustumInfo theme1_CustumInfo = new UserStageTheme_1_CustumInfo();
	protected internal UserStageTheme_2_CustumInfo theme2_CustumInfo = new UserStageTheme_2_CustumInfo();

	/// <summary>
	/// Raised by stage notifications in ServerEventHandler and consumed by FixedUpdate.
	/// </summary>
	public bool NOTIFY_STAGE_UPDATED = false;

	/// <summary>
	/// Passed to AccountInfo on both Save and Load, so both sides must use the same value for a
	/// written file to load.
	/// </summary>
	private int encryptSeed = 29281;

	/// <summary>
	/// True only while a packet built from the queue head is in flight; the PLAY_MINIGAME_RESULT
	/// handler pops the head only when it is set.
	/// </summary>
	private bool bRequested_minigameResult = true;

	/// <summary>
	/// Disabling the component stops FixedUpdate until a stage notification enables it.
	/// LoadFromLocal dereferences AccountInfo.shared, so that singleton must already be set when
	/// this runs.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		shared = this;
		enabled = false;

		LoadFromLocal ();
	}

	//========================
	// UserStagePlayInfo
	public UserStagePlayInfo GetStageInfo (uint stageID)
	{
		// Folds the ID to its tens bucket: 301020037 becomes 301020030, so IDs sharing everything
		// but the last digit resolve to one record. Asking for an unseen stage adds an empty
		// record, which later saves write out.
		stageID -= (stageID % 10);

		if (!dicStagePlayInfo.ContainsKey (stageID)) {
			dicStagePlayInfo.Add (stageID, new UserStagePlayInfo ());
		}

		dicStagePlayInfo [stageID].stageID = stageID;

		return dicStagePlayInfo [stageID];
	}

	//========================
	// Save & Load
	private bool Save (BinaryWriter binaryWriter)
	{
		// Load rejects 12 and below and reads theme2 only from 16 on, so a layout change needs a
		// new number here and a matching gate there. The write order below must match Load's read
		// order exactly.
		int version = 16;
		binaryWriter.Write (version);

		BF2FilePath.SaveModifiedTime (binaryWriter);
		// Load checks this block with the same seed and abandons the whole file if the check
		// fails.
		AccountInfo.shared.SaveEncryptID_PreventDataVerify (encryptSeed, binaryWriter);

		//====================================================
		// dicStagePlayInfo
		binaryWriter.Write (dicStagePlayInfo.Count);
		foreach (UserStagePlayInfo playInfo in dicStagePlayInfo.Values) {
			playInfo.Save (binaryWriter);
		}
		
		//====================================================
		// theme1_CustumInfo
		theme1_CustumInfo.Save (binaryWriter);
		
		//====================================================
		// theme2_CustumInfo
		theme2_CustumInfo.Save (binaryWriter);
		
		//====================================================
		// listMinigameResultHistory
		binaryWriter.Write (listMinigameResultHistory.Count);
		for (int i=0; i<listMinigameResultHistory.Count; i++) {
			listMinigameResultHistory [i].Save (binaryWriter);
		}

		return true;
	}

	private bool Load (SEBinaryReader binaryReader)
	{
		// Clearing first means a file rejected at a later check leaves no stage records in memory.
		// The theme infos and the minigame queue are replaced only when reading reaches them.
		dicStagePlayInfo.Clear ();

		int version;
		version = binaryReader.ReadInt32 ();
		if (version <= 12) {
			// version 13 이전은 쓰지 않는 파일이다.
			return false;
		}

		//========================

		if (!BF2FilePath.LoadModifiedTime (binaryReader))
			return false;

		if (!AccountInfo.shared.LoadEncryptID_PreventDataVerify (encryptSeed, binaryReader))
			return false;

		// Lets the nested Load calls branch on CurrentVersion; it is pushed after the early
		// returns and popped before the final return, so the stack stays balanced.
		binaryReader.PushCurrentVersion (version);
		int keyCnt = binaryReader.ReadInt32 ();
		for (int i=0; i<keyCnt; i++) {
			UserStagePlayInfo info = new UserStagePlayInfo ();
			info.Load (binaryReader);
			
			// On a duplicate stage ID the first record read is kept and later ones are dropped.
			if (!dicStagePlayInfo.ContainsKey (info.stageID)) {
				dicStagePlayInfo.Add (info.stageID, info);
			}
		}
		
		theme1_CustumInfo.Load (binaryReader);
		// Files of versions 13 to 15 have no theme2 block, so theme2 keeps its current state.
		if (version >= 16)
			theme2_CustumInfo.Load (binaryReader);
		
		keyCnt = binaryReader.ReadInt32 ();
		listMinigameResultHistory.Clear ();
		for (int i=0; i<keyCnt; i++) {
			MinigameResultHistroy miniResult = new MinigameResultHistroy ();
			miniResult.Load (binaryReader);
			listMinigameResultHistory.Add (miniResult);
		}

		binaryReader.PopCurrentVersion ();

		return true;
	}

	private void SaveToLocal_ForWeb ()
	{
		// PlayerPrefs store that keeps only each record's stage ID and last-play time, under keys
		// numbered by position in the dictionary's enumeration.
		PlayerPrefs.SetInt ("UserSetageInfo_Version", 1);
		
		PlayerPrefs.SetInt ("dicStagePlayInfo.Count", dicStagePlayInfo.Count);
		UserStagePlayInfo[] prefsArray;
		prefsArray = new UserStagePlayInfo[dicStagePlayInfo.Count];
		dicStagePlayInfo.Values.CopyTo (prefsArray, 0);
		
		for (int i=0; i<prefsArray.Length; i++) {
			PlayerPrefs.SetInt ("UserStagePlayInfo_ID_" + i, (int)prefsArray [i].stageID);
			
			PlayerPrefs.SetInt ("UserStagePlayInfo_PlayedUTCTime_Year_" + i, prefsArray [i].timeLastPlay.Year);
			PlayerPrefs.SetInt ("UserStagePlayInfo_PlayedUTCTime_Day_" + i, prefsArray [i].timeLastPlay.Day);
			PlayerPrefs.SetInt ("UserStagePlayInfo_PlayedUTCTime_Month_" + i, prefsArray [i].timeLastPlay.Month);
			PlayerPrefs.SetInt ("UserStagePlayInfo_PlayedUTCTime_Hour_" + i, prefsArray [i].timeLastPlay.Hour);
			PlayerPrefs.SetInt ("UserStagePlayInfo_PlayedUTCTime_Minute_" + i, prefsArray [i].timeLastPlay.Minute);
			PlayerPrefs.SetInt ("UserStagePlayInfo_PlayedUTCTime_Second_" + i, prefsArray [i].timeLastPlay.Second);
		}
		
		PlayerPrefs.Save ();
	}

	public void SaveToLocal ()
	{
		// Skipped while the account type is NONE; otherwise Save runs as the write delegate of
		// EncryptAndWrite on the current account's file path.
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return;

		if (Cryptography.EncryptAndWrite (new Cryptography.WriteDelegate (this.Save), BF2FilePath.GetUserStageInfoPath (AccountInfo.shared.GetAccountFileID ()))) {
			UnityEngine.Debug.Log ("UserStageInfo Write Scuccess");
		} else {
			UnityEngine.Debug.LogError ("UserStageInfo Write Failed!");
		}
	}

	private void LoadFromLocal_ForWeb ()
	{
		// 0, the default for an absent key, means nothing was saved this way.
		if (SEPlayerPrefs.GetInt ("UserSetageInfo_Version", 0) == 0)
			return;
		
		int keyCnt = PlayerPrefs.GetInt ("dicStagePlayInfo.Count", 0);
		for (int i=0; i<keyCnt; i++) {
			uint ID = (uint)SEPlayerPrefs.GetInt ("UserStagePlayInfo_ID_" + i, 0);
			// 0 is the default for a missing key, so that slot is skipped.
			if (ID == 0)
				continue;
			
			// The record is created and folded here even if the time below turns out incomplete.
			UserStagePlayInfo playInfo = GetStageInfo (ID);
			int year = SEPlayerPrefs.GetInt ("UserStagePlayInfo_PlayedUTCTime_Year_" + i, -1);
			int day = SEPlayerPrefs.GetInt ("UserStagePlayInfo_PlayedUTCTime_Day_" + i, -1);
			int month = SEPlayerPrefs.GetInt ("UserStagePlayInfo_PlayedUTCTime_Month_" + i, -1);
			int hour = SEPlayerPrefs.GetInt ("UserStagePlayInfo_PlayedUTCTime_Hour_" + i, -1);
			int minute = SEPlayerPrefs.GetInt ("UserStagePlayInfo_PlayedUTCTime_Minute_" + i, -1);
			int second = SEPlayerPrefs.GetInt ("UserStagePlayInfo_PlayedUTCTime_Second_" + i, -1);
			
			// If any part is missing, the existing timeLastPlay is left untouched.
			if (year == -1 || day == -1 || month == -1 || hour == -1 || minute == -1 || second == -1)
				continue;
			
			playInfo.timeLastPlay = new DateTime (year, month, day, hour, minute, second);
		}
	}

	public bool LoadFromLocal ()
	{
		bool retValue = false;

		// Returns false without touching memory when the file is absent or cannot be decrypted; a
		// Load that fails part way may already have cleared the stage records.
		if (!File.Exists (BF2FilePath.GetUserStageInfoPath (AccountInfo.shared.GetAccountFileID ()))) {
			UnityEngine.Debug.Log ("There is not UserStageInfo");
			return retValue;
		}

		SEBinaryReader binaryReader;
		if (Cryptography.DecryptFile (out binaryReader, BF2FilePath.GetUserStageInfoPath (AccountInfo.shared.GetAccountFileID ()))) {
			if (Load (binaryReader)) {
				UnityEngine.Debug.Log ("UserStageInfo LoadFromLocal Success");
				retValue = true;
			}

			binaryReader.Close ();
		} else {
			UnityEngine.Debug.LogError ("UserStageInfo LoadFromLocal Failed!");
		}

		return retValue;
	}

	//========================
	// 시뮬레이션 모드는 한번도 플레이를 해 본 적이 없으면 존재하지 않다.
	public bool checkSimulationModePlay ()
	{
		// An empty dictionary gives false; one record with a simulation star above 0 gives true.
		foreach (UserStagePlayInfo info in dicStagePlayInfo.Values) {
			if (info.GetStarRecord (enSTAGE_PLAY_MODE.SIMULATION) > 0)
				return true;
		}
		
		return false;
	}

	public int GetTotalPlayCount ()
	{
		// Walks table folder 30101. Each remaining UIID goes through GetStageInfo, so unplayed
		// stages add 0 and this call can grow the dictionary.
		BF2TableFolder stageFolder = BF2Table.shared.GetFolder (TABLE_ELEMENT_TYPE.BF_STAGE, 30101);
		
		int playedCount = 0;
		foreach (BF2TableElementStage stageElement in stageFolder.GetElements ()) {
			// 점수판 Stage ID는 제외한다.
			if (stageElement.UIID % 10 == 0)
				continue;
			UserStagePlayInfo playInfo = GetStageInfo (stageElement.UIID);
			
			playedCount += playInfo.clearCount;
			playedCount += playInfo.failedCount;
		}
		
		return playedCount;
	}

	public bool checkAllClearAllMode ()
	{
		// Returns false at the first counted stage that lacks a star in arcade, one-touch or
		// simulation mode; an empty folder gives true.
		BF2TableFolder stageFolder = BF2Table.shared.GetFolder (TABLE_ELEMENT_TYPE.BF_STAGE, 30101);
		
		foreach (BF2TableElementStage stageElement in stageFolder.GetElements ()) {
			// 점수판 Stage ID는 제외한다.
			if (stageElement.UIID % 10 == 0)
				continue;
			
			UserStagePlayInfo Info = GetStageInfo (stageElement.UIID);

			if (Info.GetStarRecord (enSTAGE_PLAY_MODE.ARCADE) == 0 || Info.GetStarRecord (enSTAGE_PLAY_MODE.ONE_TOUCH) == 0
				|| Info.GetStarRecord (enSTAGE_PLAY_MODE.SIMULATION) == 0)
				return false;
		}
		
		return true;
	}

	void FixedUpdate ()
	{
		// Clears the flag and disables itself before importing, so notifications that arrive while
		// the overlay is up collapse into a single reload.
		if (GUIGlobalWaitingServerResponse.Shared ().IsHide () && NOTIFY_STAGE_UPDATED) {
			NOTIFY_STAGE_UPDATED = false;
			enabled = false;
			LoadFromServer ();
		}
	}


	//========================
	// Sync To Server
	public void AddMinigameResultHistory (MinigameResultHistroy minigameResultHistory)
	{
		// Saved at once so the result survives a restart until a sync delivers it.
		listMinigameResultHistory.Add (minigameResultHistory);

		SaveToLocal ();
	}

	private Action<bool> actionSyncMinigameToServerResult = null;

	public void SyncMinigameToServer (Action<bool> actionSyncMinigameToServerResult_)
	{
		// The callback serves the whole chain. It gets true once the queue drains, and false on a
		// failed send, a failed info request or a disconnect during a result send.
		actionSyncMinigameToServerResult = actionSyncMinigameToServerResult_;

		// Without a MiniGameBox, the minigame info is fetched first, and its response handler then
		// starts sending results.
		if (BFProxyServer.shared.Server.MiniGameBox == null)
			RequestIfLogin (requestSend_GetMinigameInfo);
		else
			RequestIfLogin (requestSend_MinigameResult);
	}

	private uint GetMinigameIDForClient (byte minigameCode)
	{
		// Maps server codes 1 to 5 onto client stage IDs, and any other code to 0.
		// GetMinigameCodeForServer below is its exact inverse, so the two tables must change
		// together.
		switch (minigameCode) {
		case 1:
			return 301020010;
		case 2:
			return 301020030;
		case 3:
			return 301020040;
		case 4:
			return 301020060;
		case 5:
			return 301020070;
		}

		return 0;
	}

	private byte GetMinigameCodeForServer (uint minigameID)
	{
		switch (minigameID) {
		case 301020010:
			return 1;
		case 301020030:
			return 2;
		case 301020040:
			return 3;
		case 301020060:
			return 4;
		case 301020070:
			return 5;
		}

		return 0;
	}

	private bool requestSend_MinigameResult (bool bConnect)
	{
		// Cleared first, so a response that arrives when nothing was sent cannot pop the queue.
		bRequested_minigameResult = false;

		if (bConnect) {
			if (listMinigameResultHistory.Count > 0) {
				bRequested_minigameResult = true;

				GUIGlobalWaitingServerResponse.Shared ().PushResponse (NOTIFY_EVENT_CODE.PLAY_MINIGAME_RESULT);
				// Only the head is sent, and it stays queued until its response removes it, so a
				// send lost to a disconnect is retried on the next sync.
				byte minigametype = GetMinigameCodeForServer (listMinigameResultHistory [0].minigameID);
				BFProxyServer.shared.Server.PlayMiniGameResult (minigametype, listMinigameResultHistory [0].score,
				                                               listMinigameResultHistory [0].coin, listMinigameResultHistory [0].playedTimeTicksUTC);

				// Each of the three treasureBox slots is a count with its own fixed item code, and
				// one AcquireItem is sent per unit: counts {2,0,1} send two first-slot items and
				// one third-slot item.
				for (int i = 0; i < listMinigameResultHistory [0].treasureBox[0]; ++i)
					BFProxyServer.shared.Server.AcquireItem (508010010);
				for (int i = 0; i < listMinigameResultHistory [0].treasureBox[1]; ++i)
					BFProxyServer.shared.Server.AcquireItem (508010020);
				for (int i = 0; i < listMinigameResultHistory [0].treasureBox[2]; ++i)
					BFProxyServer.shared.Server.AcquireItem (508010030);
				return true;
			}
			else {
				// An empty queue ends the chain with true.
				if (actionSyncMinigameToServerResult != null)
					actionSyncMinigameToServerResult(true);
			}
		}
		else {
			if (actionSyncMinigameToServerResult != null)
				actionSyncMinigameToServerResult(false);
		}
			
		return false;
	}

	private bool requestSend_GetMinigameInfo (bool bConnect)
	{
		if (bConnect) {
			GUIGlobalWaitingServerResponse.Shared ().PushResponse (NOTIFY_EVENT_CODE.GET_MINIGAME_INFO);
			BFProxyServer.shared.Server.GetMiniGameInfo ();
			return true;
		}
		else {
			if (actionSyncMinigameToServerResult != null)
				actionSyncMinigameToServerResult(false);
		}
		
		return false;
	}

	private void LoadFromServer ()
	{
		UnityEngine.Debug.Log ("UserStageInfo - LoadFromServer");
		// Returns without change while the server holds no stage data.
		StageBox sBox = BFProxyServer.shared.Server.StageBox;
		if (sBox == null)
			return;
		
		Stage[] stageArr = new Stage[sBox.Stages.Count];
		sBox.Stages.Values.CopyTo (stageArr, 0);
		
		foreach (Stage stage in stageArr) {
			if (!dicStagePlayInfo.ContainsKey (stage.MapCode)) {
				dicStagePlayInfo.Add (stage.MapCode, new UserStagePlayInfo ());
			}
			
			// Server values overwrite counts, stars and consecutive-failure counters outright;
			// local values are not merged.
			UserStagePlayInfo playInfo = dicStagePlayInfo [(uint)stage.MapCode];

			playInfo.stageID = stage.MapCode;
			playInfo.clearCount = (int)stage.CntClear;
			playInfo.failedCount = (int)stage.CntFailed;

			playInfo.SetStarRecord (enSTAGE_PLAY_MODE.SIMULATION, stage.ScoreSimulation);
			playInfo.SetStarRecord (enSTAGE_PLAY_MODE.ARCADE, stage.ScoreArcade);
			playInfo.SetStarRecord (enSTAGE_PLAY_MODE.ONE_TOUCH, stage.ScoreArcade);

			playInfo.continuesMissingCount = stage.FailStSimulation;
			playInfo.continuesMissingCount_Arcade = stage.FailStArcade;
			
			// Rebuilt from scratch, so fish missing from the server reply are dropped locally.
			playInfo.fishRecord = new FishRecord ();
			foreach (RepFish repFish in stage.RepFishes.Values) {
				UserFishCatchInfo info = playInfo.fishRecord.GetFishCatchInfo (repFish.FishCode);
				
				info.catchCount = (int)repFish.Count;
				
				// The fish ID stays the folded one GetFishCatchInfo set, so a reload finds the record.
				// The server sends hundredths: a WeightMax of 1234 becomes 12.34. The grade is
				// one-based there, so 1 becomes 0.
				info.maxFishInfo.fWeight = (float)repFish.WeightMax / 100.0f;
				info.maxFishInfo.fLength = (float)repFish.LengthMax / 100.0f;
				info.maxFishInfo.grade = (enFISH_GRADE)(repFish.FishGradeMax - 1);
			}
		}

		SaveToLocal ();
	}

	private void LoadMinigameFromServer ()
	{
		UnityEngine.Debug.Log ("UserStageInfo - LoadMinigameFromServer");
		if (BFProxyServer.shared.Server.MiniGameBox == null)
			return;
		MiniGame[] miniGameArr = new MiniGame[BFProxyServer.shared.Server.MiniGameBox.MiniGames.Count];
		BFProxyServer.shared.Server.MiniGameBox.MiniGames.Values.CopyTo (miniGameArr, 0);

		foreach (MiniGame miniGame in miniGameArr) {
			uint miniGameID = GetMinigameIDForClient (miniGame.MiniGameCode);
			// Codes outside 1 to 5 map to 0 and are ignored.
			if (miniGameID == 0)
				continue;

			UserStagePlayInfo info = GetStageInfo (miniGameID);
			// A ScoreMax of 1234 is stored as 12.34 for this ID and as 1234 for every other
			// minigame.
			if (miniGameID == 301020030)	// 빙어낚시만 score만 100 나누어준다.
				info.minigame_bestScore = (float)miniGame.ScoreMax / 100;
			else
				info.minigame_bestScore = (float)miniGame.ScoreMax;

			// The last-play time only moves forward; an older server date never replaces a newer
			// local one.
			if (info.timeLastPlay.Ticks < miniGame.LastPlayedDate.Ticks) {
				info.timeLastPlay = new DateTime (miniGame.LastPlayedDate.Ticks);
			}
		}

		SaveToLocal ();
	}

	protected override void ServerEventHandler (NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		// bWaitingResponse, RequestIfLogin and delegateSendPacket_Called are inherited from
		// BFPacketHandler.
		base.ServerEventHandler (code, retCode, param1, param2);

		switch (code) {
		case NOTIFY_EVENT_CODE.PLAY_MINIGAME_RESULT:
			// Acts only while a request is pending, so stray or repeated responses are ignored.
			if (bWaitingResponse) {
				bWaitingResponse = false;

				// Pops the delivered head and sends the next one. If bWaitingResponse is still
				// false after RequestIfLogin, nothing more went out, and best scores are imported.
				if (bRequested_minigameResult) {
					if (listMinigameResultHistory.Count > 0)
						listMinigameResultHistory.RemoveAt (0);

					RequestIfLogin (requestSend_MinigameResult);

					if (!bWaitingResponse)
						LoadMinigameFromServer();
				}
			}
			break;

		case NOTIFY_EVENT_CODE.GET_MINIGAME_INFO:
			if (bWaitingResponse) {
				bWaitingResponse = false;

				// retCode 0 is success: results are sent next, or best scores are imported at once
				// when nothing was sent.
				if (retCode == 0) {
					RequestIfLogin (requestSend_MinigameResult);

					if (!bWaitingResponse)
						LoadMinigameFromServer();
				}
				else {
					if (actionSyncMinigameToServerResult != null)
						actionSyncMinigameToServerResult(false);
				}
			}

			break;

		case NOTIFY_EVENT_CODE.GET_STAGE_DETAIL:
		case NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT:
		{
			// Only arms FixedUpdate; the reload waits for the waiting overlay to hide.
			enabled = true;
			NOTIFY_STAGE_UPDATED = true;
		}
			break;

		case NOTIFY_EVENT_CODE.NOTIFY_STAGE_UPDATED:
		{
			enabled = true;
			NOTIFY_STAGE_UPDATED = true;
		}
			break;

		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			// Acts only when the pending request was a result send. It clears the flag so no late
			// response pops the queue, imports the server's current best scores and reports false.
			if (bWaitingResponse && delegateSendPacket_Called == requestSend_MinigameResult) {
				bRequested_minigameResult = false;
				LoadMinigameFromServer();

				actionSyncMinigameToServerResult(false);
			}

			// Cleared on any disconnect, whatever was pending.
			bWaitingResponse = false;
			break;
		}
	}

	override protected void OnDestroy ()
	{
		// During application quit the base teardown is skipped and shared stays set.
		if (BF2Global.bOnApplicationQuit)
			return;
		
		base.OnDestroy ();
		shared = null;
	}
}
