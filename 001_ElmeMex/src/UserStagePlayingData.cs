/*
 * Keeps per-map fishing progress and a queue of finished-play history, stores both in an encrypted
 * local file, and uploads them to the server. Init closes a play through MakeHistory, which copies
 * unsynced fish and records into the queue before the map record is reset. SyncToServer starts a
 * chain that may first fetch stage info and details. RequestSync then sends one request at a time
 * (unsynced fish per map, then history entries from the head), and each reply in
 * ServerEventHandler resumes it until SyncResult reports. bWaitingResponse gates which replies are
 * handled, and SaveToLocal only marks the file dirty for FixedUpdate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

public class UserStagePlayingData : BFPacketHandler
{
	public static UserStagePlayingData shared;

	/// <summary>
	/// Set when a stored record is applied to the stage manager, and cleared again by Init.
	/// </summary>
	protected internal bool bConfirmContinue = false;

	/// <summary>
	/// Queue of finished plays awaiting upload. RequestSync works only on index 0 and drops an
	/// entry once both its result and record parts are null.
	/// </summary>
	protected internal List< StagePlayingDATAHistory > listPlayingDATAHistory = new List< StagePlayingDATAHistory > ();
	/// <summary>
	/// Non-tournament records, keyed by the stage ID rounded down to a multiple of 10, so stages
	/// 1230 to 1239 share one entry.
	/// </summary>
	protected internal Dictionary< uint, UserStagePlayingDataByMap > dicPlayingDATA = new Dictionary< uint, UserStagePlayingDataByMap > ();
	/// <summary>
	/// One record shared by all tournament stages; its localStageID follows the last non-zero stage
	/// ID asked for.
	/// </summary>
	protected internal UserStagePlayingDataByMap tournamentPlayingDATA = new UserStagePlayingDataByMap ();
	/// <summary>
	/// Returned when no StageManager exists, so callers get a non-null record; it is not in
	/// dicPlayingDATA and so is never saved.
	/// </summary>
	UserStagePlayingDataByMap dummyPlayingDATA = new UserStagePlayingDataByMap ();
	/// <summary>
	/// Fish sent in the current batch upload; the PLAY_SINGLE_RESULT reply marks them and clears
	/// the list, as does a disconnect.
	/// </summary>
	List< CaughtFish > listRequestSyncToServer_CaughtFish = new List< CaughtFish > ();

	/// <summary>
	/// UIIDs of the equipment applied for the current play, with 0 meaning none; reset by Init and
	/// compared by isValidateEquipByType.
	/// </summary>
	protected internal uint applyItem_FishingRod;
	protected internal uint applyItem_FishingGut;
	protected internal uint applyItem_Reel;
	protected internal uint applyItem_Float;
	protected internal uint applyItem_Charm;
	protected internal uint applyItem_Lure;
	protected internal uint applyItem_Gloves;
	protected internal uint applyItem_Shoes;
	
	/// <summary>
	/// Pseudo stage ID for multiplay; records under it are skipped by keep-fish counting and by the
	/// batch fish upload.
	/// </summary>
	public static uint MULTIPLAY_STAGEID = 99990;
	
	protected override void Awake()
	{
		base.Awake();
		shared = this;
		
		// Loads the saved file during Awake, so MultiplayData.shared and AccountInfo.shared must
		// already exist when this object wakes.
		LoadFromLocal();
	}
	
	/// <summary>
	/// Chooses the record for the running stage: the dummy outside a stage, the multiplay ID during
	/// multiplay, else the stage table's UIID, with tournament mode routed to the tournament record
	/// in either case.
	/// </summary>
	public UserStagePlayingDataByMap GetPlayingData()
	{
		if( StageManager.shared == null) {
			return dummyPlayingDATA;
		}
		
		if (MultiplayData.shared.MultiplayActive) {
			return GetPlayingData( MULTIPLAY_STAGEID, StageManager.bTournamentMode);
		}
		return GetPlayingData(StageManager.shared.tableStage.UIID, StageManager.bTournamentMode);
	}
	
	/// <summary>
	/// Tournament requests return the single tournament record, updating its stage ID unless 0 is
	/// passed. Other IDs lose their last decimal digit, e.g. 1237 - 1237%10 = 1230, and a record
	/// for that key is created on first use.
	/// </summary>
	public UserStagePlayingDataByMap GetPlayingData(uint stageID, bool bTournament)
	{
		if( true == bTournament) 
		{
			if( stageID != 0) {
					tournamentPlayingDATA.localStageID = stageID;
			}
			return tournamentPlayingDATA;
		}
		
		stageID = stageID - stageID%10;
		if( false == dicPlayingDATA.ContainsKey( stageID)) {
			UserStagePlayingDataByMap data = new UserStagePlayingDataByMap();
			data.localStageID = stageID;
			dicPlayingDATA.Add( stageID, data);
		}
		return dicPlayingDATA[ stageID];
	}
	
	/// <summary>
	/// Returns false and queues nothing when the record has no fishing attempts or is already
	/// closed. Otherwise it queues one entry and sets bPlayEndDATA, so a repeated call for the same
	/// play adds no duplicate.
	/// </summary>
	public bool MakeHistory( uint stageID, bool bTournament, bool bClear, bool bFailed)
	{
		UserStagePlayingDataByMap playingData = GetPlayingData( stageID, bTournament);
		if( playingData.fishingFailCount == 0 && playingData.fishingSuccessCount == 0) {
			return false;
		}
		if( playingData.bPlayEndDATA) 
			return false;
		
		StagePlayingDATAHistory history = new StagePlayingDATAHistory();
		history.playSingleResult = new StagePlayingDATAHistory_PlaySingeResult();
		// Rounded down to a multiple of 10 here too, which also covers tournament records whose
		// localStageID is stored unrounded.
		history.playSingleResult.mapCode = playingData.localStageID - (playingData.localStageID%10);
		// Any play mode other than SIMULATION counts as arcade.
		history.playSingleResult.isArcade = (playingData.playMode == enSTAGE_PLAY_MODE.SIMULATION ? false : true);
		history.playSingleResult.isClear = bClear;
		history.playSingleResult.isFailed = bFailed;
		// Narrowed to a byte, so only the low 8 bits remain, e.g. a streak of 300 is stored as 44.
		history.playSingleResult.cntFailStreak = (byte)playingData.continuesFishingFailCount;
		if( bClear) {
			// The star score is taken only while the result popup exists; otherwise it is not set
			// here.
			if( GUIPopupFishingBelsaFen.shared != null) {
				history.playSingleResult.score = (byte)GUIPopupFishingBelsaFen.shared.GetFinalStarScore();
			}
			history.playSingleResult.singlePoint.SetValue( (uint)playingData.singlePoint.GetValue());
		}
		// Only fish the server has not confirmed go into the entry. Each treasure box type other
		// than NONE and MAX adds one to the counter at its enum's integer index.
		foreach( CaughtFish fish in playingData.listCaughtFish) {
			if( true == fish.bIsSyncComplete) {
				continue;
			}
			CaughtFishInMap fishInfo = fish.GetServerDATA();
			if( fish.treasureBoxType != enTREASURE_BOX_TYPE.NONE && fish.treasureBoxType != enTREASURE_BOX_TYPE.MAX) {
				history.treasureBox[ (int)(fish.treasureBoxType)] ++;
			}
			history.playSingleResult.fishes.Add(fishInfo);
		}
		
		history.record = new StagePlayingDATAHistory_Record();
		// Reads indices 0 to 4, so perfectMovements needs at least five entries; lineBreak takes
		// the total fail count.
		history.record.perfectMov1 = playingData.perfectMovements[0];
		history.record.perfectMov2 = playingData.perfectMovements[1];
		history.record.perfectMov3 = playingData.perfectMovements[2];
		history.record.perfectMov4 = playingData.perfectMovements[3];
		history.record.perfectMov5 = playingData.perfectMovements[4];
		history.record.lineBreak = playingData.fishingFailCount;
		listPlayingDATAHistory.Add( history);
		
		playingData.bPlayEndDATA = true;
		return true;
	}
	
	public void SetStageManagerEnviroment( uint stageID)
	{
		bConfirmContinue = true;
		GetPlayingData( stageID, StageManager.bTournamentMode).SetStageManagerEnviroment();
	}
	
	/// <summary>
	/// A non-tournament stage can be resumed only while its record is open and holds caught fish or
	/// has bGuideBook set. The two listed stage IDs, multiplay, and stage ID 0 give false.
	/// </summary>
	public bool IsContinuesDataOn( uint stageID)
	{
		if (stageID == 301010090 || stageID == 301010091) {
			return false;
		}
		
		if( MultiplayData.shared.MultiplayActive) {
			return false;
		}
		
		if( stageID == 0) {
			return false;
		}
		if( GetPlayingData( stageID, false).bPlayEndDATA) {
			return false;
		}
		if( GetPlayingData( stageID, false).listCaughtFish.Count > 0) {
			return true;
		}

		if (GetPlayingData (stageID, false).bGuideBook) {
						return true;
				}

		return false;
	}
	
	/// <summary>
	/// Closes the current play and resets it. During multiplay the stage ID becomes the multiplay
	/// ID and no history is made; otherwise MakeHistory runs before the record's Init, so the
	/// finished play's fish are captured before the reset.
	/// </summary>
	public void Init(uint stageID = 0, bool bTournament = false, bool bClear = false, bool bFailed = false)
	{
		if( MultiplayData.shared.MultiplayActive) {
			stageID = MULTIPLAY_STAGEID;
		}
		// A clear or a failure also disables the in-stage item component if it exists.
		if (bClear || bFailed) {
			if( StageInvenItem.shared != null) {
				StageInvenItem.shared.enabled = false;
			}
		}
		if( MultiplayData.shared.MultiplayActive == false)
			this.MakeHistory(stageID, bTournament, bClear, bFailed);
		
		bConfirmContinue = false;
		if( true == bTournament) 
		{
			tournamentPlayingDATA.Init();
			// The tournament record takes the given stage ID as is, without rounding to a multiple
			// of 10.
			tournamentPlayingDATA.localStageID = stageID;
		}
		else {
			GetPlayingData(stageID, false).Init();
		}
		applyItem_FishingRod = 0;
		applyItem_FishingGut = 0;
		applyItem_Reel = 0;
		applyItem_Float = 0;
		applyItem_Charm = 0;
		applyItem_Lure = 0;
		applyItem_Gloves = 0;
		applyItem_Shoes = 0;
	}
	
	/// <summary>
	/// Counts kept fish (not for selling) that the server has not confirmed: unsynced ones in every
	/// non-multiplay record plus all kept fish in queued history results. For example, 2 such fish
	/// in records and 3 in one history entry give 5.
	/// </summary>
	public int GetKeepFishCount() 
	{
		int count = 0;
		foreach( UserStagePlayingDataByMap data in dicPlayingDATA.Values) {
			if( MULTIPLAY_STAGEID == data.localStageID)
				continue;
			
			foreach( CaughtFish fish in data.listCaughtFish) {
				if( true == fish.bIsSyncComplete)
					continue;
				if( false == fish.bIsForSelling) {
					count ++;
				}
			}
		}
		foreach( StagePlayingDATAHistory history in listPlayingDATAHistory) {
			if( history.playSingleResult == null)
				continue;
			foreach( CaughtFishInMap fish in history.playSingleResult.fishes) {
				if( false == fish.IsForSelling) {
					count ++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Callback of the single-fish upload started by AddCaughtFish; it is called once with the
	/// reply's success, or with false on a disconnect.
	/// </summary>
	System.Action<bool>		actionCaughtFishSyncResult = null;
	/// <summary>
	/// Fish whose single upload is pending; while it is non-null, a PLAY_SINGLE_RESULT reply is
	/// treated as answering it rather than a batch.
	/// </summary>
	CaughtFish				requestSyncToServer_CaughtFish = null;
	
	
	/// <summary>
	/// Stores a catch and, when online and not in multiplay, uploads that fish alone right away. A
	/// kept fish is also put into the first enabled aquarium below its size-level maximum, with
	/// 60*60*24*5 = 432000 seconds of life; if every aquarium is full, none gets it.
	/// </summary>
	public void AddCaughtFish(stUserFishInfo fishInfo, bool bIsNewRecord, bool bIsForSelling, enTREASURE_BOX_TYPE treasureBoxType, System.Action<bool> actionCaughtFishSyncResult_) {
		actionCaughtFishSyncResult = null;
		if (bIsForSelling == false) {
		
			foreach (AquariumInfo ainfo in UserAquariumInfo.Shared().GetAquariumData().aquariumAll)
			{
				if (ainfo == null) continue;
				if (ainfo.enabled == false) continue;
		
				if (ainfo.dicCatchedFishInfo.Count < AquariumFishObjectManager.GetAquaFishMax(ainfo.sizeLevel)) 
				{
					CatchedFishInfo newFish = new CatchedFishInfo();
					newFish.sn = (ulong)(SEDateTime.Now.Ticks);
					newFish.lifeTime = 60 * 60 * 24 * 5;		// 5 days to live
					
					newFish.userFishInfo.fishID = fishInfo.fishID;
					newFish.userFishInfo.fWeight = fishInfo.fWeight;
					newFish.userFishInfo.fLength = fishInfo.fLength;
					newFish.userFishInfo.grade = fishInfo.grade;
					ainfo.dicCatchedFishInfo.Add(newFish.sn, newFish);

					break;
				}		
			}
		}
		
		UserStagePlayingDataByMap playingData = GetPlayingData();
		playingData.listCaughtFish.Add(new CaughtFish( fishInfo, bIsNewRecord, bIsForSelling, treasureBoxType));
		if (MultiplayData.shared.MultiplayActive) {
			// In multiplay a copy also goes into the local player's multiplay list, with no
			// treasure box.
			MultiplayData.shared.GetMyUser().listCaughtFish.Add(new CaughtFish( fishInfo, bIsNewRecord, bIsForSelling, enTREASURE_BOX_TYPE.NONE));
		}
		else if( true == BFProxyServer.shared.Server.IsInitialized && true == BFProxyServer.shared.Server.IsLogin){
			// The just-added fish is remembered so the reply can mark it synced.
			requestSyncToServer_CaughtFish = playingData.listCaughtFish[playingData.listCaughtFish.Count-1];
			
			List< CaughtFishInMap> fishes = new List<CaughtFishInMap>();
			fishes.Add( requestSyncToServer_CaughtFish.GetServerDATA());
			BFProxyServer.shared.Server.PlaySingleResult(playingData.localStageID, 
				(playingData.playMode == enSTAGE_PLAY_MODE.ARCADE), false, false, 0, 0, 0, fishes);
			// Setting the wait flag makes ServerEventHandler accept the next PLAY_SINGLE_RESULT.
			bWaitingResponse = true;
			GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT);
			
			actionCaughtFishSyncResult = actionCaughtFishSyncResult_;
		}
		// The stored callback equals the argument only when an upload was started; otherwise the
		// caller is told false at once. A null callback is never invoked here.
		if (actionCaughtFishSyncResult != actionCaughtFishSyncResult_) {
			actionCaughtFishSyncResult_(false);
			actionCaughtFishSyncResult_ = null;
		}
		
	}
	
	/// <summary>
	/// Sorts the current record's catch in place, with higher grade first and, within a grade,
	/// heavier first, then returns the head. The list must hold at least one fish.
	/// </summary>
	public CaughtFish GetBestOfBestFishes()
	{
		GetPlayingData().listCaughtFish.Sort( delegate( CaughtFish p1, CaughtFish p2)
		{
			if( p1.userFishInfo.grade == p2.userFishInfo.grade) 
			{
				if( p1.userFishInfo.fWeight > p2.userFishInfo.fWeight) {
					return -1;
				}
				else {
					return 1;
				}
			}
			else if((int) p1.userFishInfo.grade > (int) p2.userFishInfo.grade) {
				return -1;
			}
			else {
				return 1;
			}
		});
		return GetPlayingData().listCaughtFish[0];
	}
	

	/// <summary>
	/// Clears the applied UIID for one slot, leaving all slots unchanged for other types. It then
	/// asks the item component, if present, to reapply with null.
	/// </summary>
	public void SetUnEquipItem( enTABLE_EQUIP_SUB equipType)
	{
		var eq_type = equipType;
		switch( eq_type) {
			case enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE:
				applyItem_FishingRod = 0;
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE:
				applyItem_FishingGut = 0;
				break;			
	
			case enTABLE_EQUIP_SUB.EQUIP_REEL:
				applyItem_Reel = 0;
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_FLOAT:
				applyItem_Float = 0;
				break;

			case enTABLE_EQUIP_SUB.CHARM_WOOD:
				applyItem_Charm = 0;
				break;
	
			case enTABLE_EQUIP_SUB.EQUIP_LURE:
				applyItem_Lure = 0;
				break;		
				
			case enTABLE_EQUIP_SUB.EQUIP_GLOVES:
				applyItem_Gloves = 0;
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_SHOES:
				applyItem_Shoes = 0;
				break;

			default:
				break;
		}
		if( StageInvenItem.shared != null) {
			StageInvenItem.shared.ApplyItem(null);
		}
	}
	
	/// <summary>
	/// True only when the slot has an active item whose UIID matches the one applied for this play,
	/// with the applied values read from the shared instance. No active item gives false, and a
	/// type outside the eight slots gives true whenever an item is active.
	/// </summary>
	public bool isValidateEquipByType( enTABLE_EQUIP_SUB equipType)
	{
		BF2TableElementEquip equipEState = UserInventoryInfo.shared.GetActiveEquipItemID( equipType);
		if( equipEState == null) {
			return false;
		}
		
		bool bNotValidate = false;
		switch( equipType) {
			case enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE:
				bNotValidate = (equipEState.UIID != shared.applyItem_FishingRod);
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE:
				bNotValidate = (equipEState.UIID != shared.applyItem_FishingGut);
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_FLOAT:
				bNotValidate = (equipEState.UIID != shared.applyItem_Float);
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_LURE:
				bNotValidate = (equipEState.UIID != shared.applyItem_Lure);
				break;
				
			case enTABLE_EQUIP_SUB.EQUIP_REEL:
				bNotValidate = (equipEState.UIID != shared.applyItem_Reel);
				break;

			case enTABLE_EQUIP_SUB.CHARM_WOOD:
				bNotValidate = (equipEState.UIID != shared.applyItem_Charm);
				break;	

			case enTABLE_EQUIP_SUB.EQUIP_GLOVES:
				bNotValidate = (equipEState.UIID != shared.applyItem_Gloves);
				break;
			
			case enTABLE_EQUIP_SUB.EQUIP_SHOES:
				bNotValidate = (equipEState.UIID != shared.applyItem_Shoes);
				break;						
			default:
				break;
		}
		if( true == bNotValidate) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Passed identically to the account ID write in Save and the read in Load.
	/// </summary>
	int encryptSeed = 48901;
	/// <summary>
	/// Writes in the order Load reads back: version, modified time, account ID, then record count
	/// and records, then history count and entries. It returns true and serves as the writer passed
	/// to Cryptography.EncryptAndWrite.
	/// </summary>
	public bool Save(System.IO.BinaryWriter binaryWriter)
	{
		int version = 17;
		binaryWriter.Write(version);
		BF2FilePath.SaveModifiedTime(binaryWriter);
	
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);
		
		binaryWriter.Write( dicPlayingDATA.Count);
		foreach( UserStagePlayingDataByMap data in dicPlayingDATA.Values) {
			data.Save( binaryWriter);
		}
		
		binaryWriter.Write( listPlayingDATAHistory.Count);
		foreach( StagePlayingDATAHistory data in listPlayingDATAHistory) {
			data.Save(binaryWriter);
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Versions 11 and below are rejected, as are files whose modified-time or account ID check
	/// fails; only after that are both collections replaced. Of records with a duplicate stage ID,
	/// the first read is kept.
	/// </summary>
	public bool Load( SEBinaryReader binaryReader)
	{
		int version = binaryReader.ReadInt32();
		// Pushed before anything else, so the file version is set on the reader while nested
		// records and entries load.
		binaryReader.PushCurrentVersion( version);
		
		if( version <= 11) {
			// Not Support Version
			return false;
		}
		
		if( false == BF2FilePath.LoadModifiedTime(binaryReader)){
			return false;
		}
		if (false == AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader)) {
			return false;
		}
		
		int cnt = binaryReader.ReadInt32();
		// Cleared only after the header checks pass, so a rejected file leaves the current data in
		// place.
		dicPlayingDATA.Clear();
		for( int i=0; i<cnt; ++i) {
			UserStagePlayingDataByMap data = new UserStagePlayingDataByMap();
			data.Load( binaryReader);
			if( false == dicPlayingDATA.ContainsKey( data.localStageID)) {
				dicPlayingDATA.Add(data.localStageID, data);
			}
		}
		
		cnt = binaryReader.ReadInt32();
		listPlayingDATAHistory.Clear();
		for( int i=0; i< cnt; ++i) {
			StagePlayingDATAHistory data = new StagePlayingDATAHistory();
			data.LoadFromFile( binaryReader);
			listPlayingDATAHistory.Add( data);
		}
		return true;
	}
	
	/// <summary>
	/// Dirty flag set by SaveToLocal; FixedUpdate writes on the next fixed step, so several changes
	/// within one step cause a single write.
	/// </summary>
	bool					bNeedSaveToLocal = false;
	public void SaveToLocal()
	{
		if( MultiplayData.shared.MultiplayActive) {
			return;
		}
		
		bNeedSaveToLocal = true;
	}
	
	
	void FixedUpdate()
	{
		if( true == bNeedSaveToLocal) 
		{		
			SaveToLocal_Real();
		}
	}
	

	
	/// <summary>
	/// Writes at once. Without an account (no shared instance or type NONE) it returns with the
	/// flag still set, so FixedUpdate retries each step. During multiplay the flag is cleared and
	/// nothing is written.
	/// </summary>
	public void SaveToLocal_Real()
	{
		if (AccountInfo.shared == null)
						return;
		if (AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE){
			return;
		}
		
		bNeedSaveToLocal =false;
		
		if( MultiplayData.shared != null) {
			if( MultiplayData.shared.MultiplayActive) {
				Debug.Log("UserStagePlayingData Can't Write. Now Playing a Multiplay");
				return;
			}
		}
		
		if( Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserStagePlayingDataPath( AccountInfo.shared.GetAccountFileID()))) {
			Debug.Log("UserStagePlayingData Write Scuccess");
		}
		else {
			Debug.LogError("UserStagePlayingData Write Failed!");
		}
	}
	
	/// <summary>
	/// Returns true only when the file exists, decrypts, and passes Load; during multiplay nothing
	/// is read. After a successful decrypt the reader is closed whether Load succeeds or not.
	/// </summary>
	public bool LoadFromLocal()
	{
		if( MultiplayData.shared.MultiplayActive) {
			return false;
		}
		
		bool result = false;
		if( System.IO.File.Exists( BF2FilePath.GetUserStagePlayingDataPath(AccountInfo.shared.GetAccountFileID())))
		{
			SEBinaryReader binaryReader;
			if( Cryptography.DecryptFile( out binaryReader, BF2FilePath.GetUserStagePlayingDataPath( AccountInfo.shared.GetAccountFileID())))
			{
				if( true == this.Load(binaryReader)) 
				{
					Debug.Log("UserStagePlayingData LoadFromLocal Success");
					result = true;
				}
				binaryReader.Close();
			}
			else {
				Debug.LogError("UserStagePlayingData LoadFromLocal Failed!");
			}
		}
		else {
			Debug.Log("There is not UserStagePlayingData");
		}
		return result;
	}
	
	/// <summary>
	/// Completion callback of the current SyncToServer chain, used once by SyncResult.
	/// </summary>
	System.Action<bool> actionSyncResult = null;

	/// <summary>
	/// Ends a sync chain: it does nothing when no callback is pending; otherwise it schedules a
	/// save and reports bSync.
	/// </summary>
	void SyncResult( bool bSync )
	{
		if( null == actionSyncResult)
		{
			return;
		}
		SaveToLocal();
		// Cleared before the call: the caller may start the next sync at once, and its callback stays.
		System.Action<bool> action = actionSyncResult;
		actionSyncResult = null;
		action( bSync );
	}
	
	/// <summary>
	/// Number of GET_STAGE_DETAIL replies still awaited; RequestSync resumes when it reaches 0, and
	/// a disconnect resets it.
	/// </summary>
	int Requested_StageDetailCount = 0;
	/// <summary>
	/// Starts a sync chain and replaces any pending callback. In multiplay with a callback, it
	/// reports success and sends nothing. Without stage info it first fetches that through
	/// RequestIfLogin and continues from the reply; otherwise it goes straight to RequestSync.
	/// </summary>
	public void SyncToServer( System.Action<bool> actionSyncResult_ )
	{
		actionSyncResult = actionSyncResult_;
		if( MultiplayData.shared.MultiplayActive && actionSyncResult != null)
		{
			actionSyncResult(true);			
			actionSyncResult = null;
			return;
		}
		
		if( null == BFProxyServer.shared.Server.StageBox)
		{
			RequestIfLogin(requestSend_GetStageInfo);
		}
		else
		{
			RequestSync();
		}
		return;
	}
	
	/// <summary>
	/// One step of the chain, sending at most one request. If no batch is pending and the server is
	/// ready, it sends the unsynced fish of the first non-multiplay map that has any, and the reply
	/// re-enters here. Otherwise it handles the head history entry: first the result part, then the
	/// record part. An empty queue ends the chain with SyncResult(true) and returns false.
	/// </summary>
	bool RequestSync()
	{
		if( listRequestSyncToServer_CaughtFish.Count == 0 && true == BFProxyServer.shared.Server.IsInitialized && true == BFProxyServer.shared.Server.IsLogin) 
		{
			foreach( UserStagePlayingDataByMap data in dicPlayingDATA.Values) 
			{
				if( MULTIPLAY_STAGEID == data.localStageID)
					continue;
				
				List< CaughtFishInMap> fishes = new List<CaughtFishInMap>();
				foreach( CaughtFish caught in data.listCaughtFish) 
				{
					if( true == caught.bIsSyncComplete)
						continue;
					
					// Added to the batch list before the send, so the reply can mark each fish
					// synced.
					listRequestSyncToServer_CaughtFish.Add( caught);	
					fishes.Add(caught.GetServerDATA());
				}
				if( fishes.Count > 0) 
				{
					BFProxyServer.shared.Server.PlaySingleResult(data.localStageID, 
						(data.playMode == enSTAGE_PLAY_MODE.ARCADE), false, false, 0, 0, 0, fishes);
					GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT);
					bWaitingResponse = true;
					return true;
				}
			}
		}
		if( listPlayingDATAHistory.Count == 0)
		{
			SyncResult( true );
			return false;
		}
		if( listPlayingDATAHistory[0].playSingleResult != null) {
			RequestIfLogin(requestSend_PlaySingleResult);
		}
		else if( listPlayingDATAHistory[0].record != null) {
			RequestIfLogin(requestSend_Record);	
		}
		else {
			// An entry with neither part left is dropped and the next one tried; each consecutive
			// empty entry adds one recursion level.
			listPlayingDATAHistory.RemoveAt(0);
		
			return RequestSync();
		}
		
		return true;
	}
	
	/// <summary>
	/// Login callback: on failure it ends the chain with false; otherwise it requests stage info,
	/// whose reply arrives as GET_STAGE_INFO.
	/// </summary>
	bool requestSend_GetStageInfo(bool bConnect)
	{
		if( false == bConnect)
		{
			SyncResult(false);	
			return false;
		}
		
		GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.GET_STAGE_INFO);
		BFProxyServer.shared.Server.GetStageInfo();
		return true;
	}
	
	public bool requestSend_PlaySingleResult( bool bConnect)
	{
		if( false == bConnect)
		{
			SyncResult(false);	
			return false;
		}
		
		GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT);
		// The cached ranking for the map is dropped before the head entry's result is sent.
		UserStageRankingInfo.shared.DeleteCachingDATA( this.listPlayingDATAHistory[0].playSingleResult.mapCode);
		BFProxyServer.shared.Server.PlaySingleResult( this.listPlayingDATAHistory[0].playSingleResult.mapCode,
				                                	   this.listPlayingDATAHistory[0].playSingleResult.isArcade,
				                                	   this.listPlayingDATAHistory[0].playSingleResult.isClear,
				                                	   this.listPlayingDATAHistory[0].playSingleResult.isFailed,
				                                	   this.listPlayingDATAHistory[0].playSingleResult.cntFailStreak,
				                                	   this.listPlayingDATAHistory[0].playSingleResult.score,
				                                	   this.listPlayingDATAHistory[0].playSingleResult.singlePoint.GetValue(),
				                               this.listPlayingDATAHistory[0].playSingleResult.fishes);
		return true;
	}
	
	public bool requestSend_Record( bool bConnect)
	{
		if( false == bConnect)
		{
			SyncResult(false);	
			return false;
		}
		
		GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.PLAY_SINGLE_RECORD);
		// Each record value is narrowed to a byte for the request.
		BFProxyServer.shared.Server.PlaySingleRecord( (byte)this.listPlayingDATAHistory[0].record.perfectMov1,
				                                       (byte)this.listPlayingDATAHistory[0].record.perfectMov2,
				                                       (byte)this.listPlayingDATAHistory[0].record.perfectMov3,
				                                       (byte)this.listPlayingDATAHistory[0].record.perfectMov4,
				                                       (byte)this.listPlayingDATAHistory[0].record.perfectMov5,
				                                       (byte)this.listPlayingDATAHistory[0].record.lineBreak);
		return true;
	}
	
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		// Advances the sync chain from server replies. The stage info, record and result branches
		// ignore a reply when bWaitingResponse is false.
		base.ServerEventHandler(code, retCode, param1, param2);
		switch( code)
		{
		case NOTIFY_EVENT_CODE.ACQUIRE_ITEM:
			break;
		
		case NOTIFY_EVENT_CODE.GET_STAGE_DETAIL:
			
			// Each detail reply lowers the count, and the last one resumes RequestSync. Clearing
			// the wait flag makes any extra replies do nothing.
			Requested_StageDetailCount--;
			if( 0 >= Requested_StageDetailCount && true == this.bWaitingResponse) 
			{
				this.bWaitingResponse = false;
				RequestSync();
			}
			break;		
			

		case NOTIFY_EVENT_CODE.GET_STAGE_INFO:
			{
				if( false == this.bWaitingResponse) {
					return;
				}
				this.bWaitingResponse = false;
				if( 0 == retCode)
				{
					// With no stages the chain moves on. Otherwise one detail request is sent per
					// stage, e.g. 3 stages raise the count by 3, and RequestSync runs after the
					// third reply.
					if( 0 == BFProxyServer.shared.Server.StageBox.Stages.Values.Count)
					{
						RequestSync();
					}
					else {
						foreach( Stage stage in BFProxyServer.shared.Server.StageBox.Stages.Values)
						{
							GUIGlobalWaitingServerResponse.Shared().PushResponse( NOTIFY_EVENT_CODE.GET_STAGE_DETAIL);
							BFProxyServer.shared.Server.GetStageDetail( stage.MapCode);
							this.bWaitingResponse = true;
							Requested_StageDetailCount++;
						}
					}
				}
				else
				{
					// A non-zero retCode for stage info ends the chain with false.
					SyncResult(false);
				}
			}
			break;
			
		case NOTIFY_EVENT_CODE.PLAY_SINGLE_RECORD:
			{
				if( false == this.bWaitingResponse) {
					return;
				}
				this.bWaitingResponse = false;
				
				// The record part is cleared whatever retCode is. Then one item is requested per
				// box counted in slots 0, 1 and 2, and each counter is zeroed, so a later pass
				// grants nothing twice.
				this.listPlayingDATAHistory[0].record = null;
				for( int i=0; i< listPlayingDATAHistory[0].treasureBox[0]; ++i)
				{
					BFProxyServer.shared.Server.AcquireItem(508010010u);
				}
				listPlayingDATAHistory[0].treasureBox[0] = 0;
				
				for( int i=0; i< listPlayingDATAHistory[0].treasureBox[1]; ++i)
				{
					BFProxyServer.shared.Server.AcquireItem(508010020u);
				}
				listPlayingDATAHistory[0].treasureBox[1] = 0;
				
				for( int i=0; i< listPlayingDATAHistory[0].treasureBox[2]; ++i)
				{
					BFProxyServer.shared.Server.AcquireItem(508010030u);
				}
				listPlayingDATAHistory[0].treasureBox[2] = 0;
			
				// Saved before moving on, so the zeroed box counters and cleared record persist.
				SaveToLocal();
				RequestSync();
			}
			break;
			
		case NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT:
			{
				if( false == this.bWaitingResponse) {
					return;
				}
				this.bWaitingResponse = false;
				
				// A pending single-fish upload takes precedence over the batch: only retCode 0
				// marks the fish synced, and its callback gets that outcome.
				if( null != requestSyncToServer_CaughtFish) {
				
					if( 0 == retCode) {
						requestSyncToServer_CaughtFish.bIsSyncComplete = true;
					}
					requestSyncToServer_CaughtFish = null;
					if( null != actionCaughtFishSyncResult) {
						actionCaughtFishSyncResult( 0 == retCode);
						actionCaughtFishSyncResult = null;
					}
				}
				else 
				{	
					if( listRequestSyncToServer_CaughtFish.Count > 0) 
					{
						foreach( CaughtFish caught in listRequestSyncToServer_CaughtFish) 
						{
							// For batch uploads, retCode 120121018 is handled like 0.
							if(  0 == retCode || 120121018 == retCode) {
								caught.bIsSyncComplete = true;
							}
						}
						listRequestSyncToServer_CaughtFish.Clear();
					}
					else 
					{
						// With no batch pending, the reply answers the head history result, which
						// is cleared whatever retCode is.
						listPlayingDATAHistory[0].playSingleResult = null;
					}
					
					// Success continues the chain; any other code ends it with SyncResult(true).
					if( 0 == retCode || 120121018 == retCode)
					{
						RequestSync();
					}
					else {
						SyncResult(true);
					}
				}
				
				SaveToLocal();
			}
			break;
		
		
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			{
				
				// A disconnect while waiting ends the chain with false. Pending single-fish and
				// batch state is dropped without marking fish synced, so those fish stay eligible
				// for the next upload.
				if( true == this.bWaitingResponse)
				{
					SyncResult( false);
				}
				
				Requested_StageDetailCount = 0;
				
				if( null != requestSyncToServer_CaughtFish) {
					requestSyncToServer_CaughtFish = null;
					if( null != actionCaughtFishSyncResult) {
						actionCaughtFishSyncResult(false);
					}
				}
				actionCaughtFishSyncResult = null;
				listRequestSyncToServer_CaughtFish.Clear();
			}
			break;
		
		default:
			break;
			
		}
	}
	
	protected override void OnDestroy()
	{
		// During application quit it returns before base cleanup, leaving shared set.
		if( true == BF2Global.bOnApplicationQuit) {
			return;
		}
		
		base.OnDestroy();
		
		shared = null;
	}
}
