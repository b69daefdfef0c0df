/*
 * Holds the player's aquarium state (fish, decorations, food and timers) in one AquariumData,
 * saves it to an encrypted local file and reconciles it with the server's aquarium box. Two
 * instances can exist: the own-aquarium one in `shared` and, while the static visit flag is on, a
 * second one in `sharedVisit` that shows another user's aquarium; Shared() picks between them and
 * MyShared() returns the own one. Writes are deferred: callers flag SaveToLocal and FixedUpdate
 * performs the encrypted write, which only the own instance does. Server sync starts in
 * SyncToServer and, when the aquarium box is not loaded yet, continues in ServerEventHandler as
 * the info and per-aquarium detail responses arrive, ending with the stored result callback. Fish
 * timers are advanced from the last check time and turned into scheduled local notifications about
 * coins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using ElmeMex.Game.BigFish2;

public class UserAquariumInfo : BFPacketHandler
{
	/// <summary>
	/// MAX is the length of the join-count cycle in AddAquariumJoinCount, where it is compared
	/// after a cast to byte.
	/// </summary>
	public enum JOIN_COUNT {MAX = 3};
	
	/// <summary>
	/// Instance created for visit mode; Awake sets it while bVisitMode is true and OnDestroy clears
	/// it. GetVisitAquarimRequest and GetVisitAquariumLikeIt test it for visit mode, and comparing
	/// `this` with it is how instance methods skip own-aquarium work.
	/// </summary>
	protected static UserAquariumInfo sharedVisit;
	/// <summary>
	/// The visited user's aquarium summary, read for its point total and for its user SN when a
	/// like is sent; SetbVisitMode(false) clears it.
	/// </summary>
	public static UserAquarium visitUserAqaurium;
		
	private AquariumData aquaDATA;
	/// <summary>
	/// Static, so it decides which slot Awake fills for every instance created while it holds; it
	/// must be set before the visit instance is created.
	/// </summary>
	protected static bool bVisitMode;
	
	/// <summary>
	/// Dirty flag set by SaveToLocal and consumed by FixedUpdate, so several changes within one
	/// physics step lead to one file write.
	/// </summary>
	private bool bNeedSaveToLocal;
	/// <summary>
	/// True after a successful local load or write; SyncAquariumFishForServer uses it to decide
	/// whether the local or the server last-check time wins.
	/// </summary>
	private bool bLoadedFromLocal;
	/// <summary>
	/// Callback from the last SyncToServer; it is invoked later from ServerEventHandler or
	/// requestSend_GetAquariumInfo, so it must be stored before a request goes out.
	/// </summary>
	private Action<bool> actionSyncResult;
	/// <summary>
	/// Number of GET_AQUARIUM_DETAIL responses still outstanding; the sync completes when it drops
	/// to zero.
	/// </summary>
	private int requested_AquaDetail_Count;
	/// <summary>
	/// Filled by CalculateFishWarningLocalAlarmData with one entry per scheduled coin notification.
	/// </summary>
	public List<AquariumFishWarningLocalAlarmDATA> listFishWarningAlarmData = new List<AquariumFishWarningLocalAlarmDATA>();
	/// <summary>
	/// Length in seconds of one notification window, 86400 seconds being 24 hours; coin events that
	/// fall in one window are merged into a single notification.
	/// </summary>
	private int checkFishWarningTime_Term = 86400;
	/// <summary>
	/// Pending-sync flags consumed by SyncToServer; because both start true, the first sync with an
	/// already loaded aquarium box pulls both objects and fish.
	/// </summary>
	public bool bNeedSyncAquariumObjectForServer = true;
	public bool bNeedSyncAquariumFishForServer = true;
	/// <summary>
	/// Passed to AccountInfo in both Save and Load; both must use the same value for a saved file
	/// to load.
	/// </summary>
	private int encryptSeed = 12045;
	/// <summary>
	/// Multiplier on elapsed real seconds in UpdateFishLifeTime; with 2, one real hour ages fish by
	/// two hours.
	/// </summary>
	public int fishTimeLifeSpeed = 1;
	
	public AquariumData GetAquariumData()       {return aquaDATA;}

	public static bool GetbVisitMode()	{return bVisitMode;}
	
	/// <summary>
	/// Turning visit mode off also destroys the visit instance and forgets the visited user;
	/// turning it on creates nothing until Shared() is next called.
	/// </summary>
	public static void SetbVisitMode(bool bVisitMode_)
	{
		bVisitMode = bVisitMode_;
		
		//
		if (bVisitMode == false &&
			sharedVisit != null)
		{
			UnityEngine.Object.DestroyImmediate(sharedVisit.gameObject);
			visitUserAqaurium = null;
		}
	}
	
	//
	protected static UserAquariumInfo shared = null;
	public static UserAquariumInfo Shared()
	{
		//
		if (bVisitMode)
		{
			// The visit instance is created lazily. AddComponent runs Awake at once on an active
			// new GameObject, and Awake stores the component in sharedVisit while bVisitMode is
			// true, so the return below sees it.
			if (sharedVisit == null)
			{
				GameObject go = new GameObject("UserAquariumInfo-Visit");
				go.AddComponent<UserAquariumInfo>();
			}
			
			//
			return sharedVisit;
		}
		
		//
		return shared;
	}
	
	/// <summary>
	/// Returns the own-aquarium instance whatever the visit mode; SaveToLocal_Real compares against
	/// it so that only this instance writes the file.
	/// </summary>
	public static UserAquariumInfo MyShared()
	{
		return shared;
	}
	
	//
	protected override void Awake()
	{
		base.Awake();
		
		//
		if (bVisitMode == false)
		{
			// Which static slot is filled depends on bVisitMode at creation time; the visit
			// instance survives scene loads until SetbVisitMode(false) destroys it.
			shared = this;
		}
		else
		{
			sharedVisit = this;
			DontDestroyOnLoad(this);
		}
		
		//
		aquaDATA = new AquariumData();
		// LoadFromLocal below fills the fresh AquariumData; for the visit instance it returns
		// false at once, so that instance starts empty.
		listFishWarningAlarmData.Clear();

		// read only from file
		LoadFromLocal();
	}
	
	/// <summary>
	/// Returns the count before incrementing and wraps the stored value at MAX, so successive calls
	/// return 0, 1, 2, 0, 1 and so on.
	/// </summary>
	public int AddAquariumJoinCount()
	{
		int joinCount = aquaDATA.aquaJoinCount;
		aquaDATA.aquaJoinCount++;
		if (aquaDATA.aquaJoinCount == (byte)JOIN_COUNT.MAX)
		{
			aquaDATA.aquaJoinCount = 0;
		}
		
		return joinCount;
	}
	
	public enADD_AQUARIUM_ITEM_RESULT IncAquariumItem(uint id)
	{
		BF2TableElementObjEnv item = BF2Table.shared.GetElement_ENV(id);
		return IncAquariumItem(item);
	}
	
	/// <summary>
	/// Tries the active aquarium first, then every other index below STORAGE.AQUARIUM in ascending
	/// order; the result tells the caller whether the item landed in the active aquarium, in
	/// another one, or in none.
	/// </summary>
	public enADD_AQUARIUM_ITEM_RESULT IncAquariumItem(BF2TableElementObjEnv aquariumItem)
	{
		if (IncAquariumItem(aquariumItem, aquaDATA.activeAquariumIndex) == true)
		{
			return enADD_AQUARIUM_ITEM_RESULT.SUCCESS;
		}
		else
		{
			for (int i = 0; i < (int)STORAGE.AQUARIUM; i++)
			{
				if (i == aquaDATA.activeAquariumIndex)
				{
					continue;
				}
				
				if (IncAquariumItem(aquariumItem, i) == true)
				{
					return enADD_AQUARIUM_ITEM_RESULT.MOVE_OTHER_AQUARIUM;
				}
			}
		}
		
		return enADD_AQUARIUM_ITEM_RESULT.AQUARIUM_INVENTORY_FULL;
	}
	
	/// <summary>
	/// Applies the item to one aquarium. Backgrounds and lights replace the current ID and succeed;
	/// manager-type items succeed without changing anything; other items become a new slot, which
	/// fails when CreateVirtualItem returns null.
	/// </summary>
	private bool IncAquariumItem(BF2TableElementObjEnv aquariumItem, int activeAquariumIndex)
	{
		// Items without item info are refused here, so the public overload reports a full
		// inventory for them.
		if (aquariumItem.ItemInfo == null)	return false;
		
		AquariumInfo activeAquariumInfo = aquaDATA.aquariumAll[activeAquariumIndex];

		AQUA_ITEM_TYPE item_type = BF2TableElementObjEnv.GetAquaItemType(aquariumItem.UIID);

		if (item_type == AQUA_ITEM_TYPE.BG)
		{
			aquaDATA.aquariumAll[activeAquariumIndex].backgroundID = aquariumItem.UIID;
		}
		else if (item_type == AQUA_ITEM_TYPE.SHINE)
		{
			aquaDATA.aquariumAll[activeAquariumIndex].lightingID = aquariumItem.UIID;
		}
		else
		{
			if (item_type != AQUA_ITEM_TYPE.AQUA_MANAGER)
			{
				// New items go on top of the F1 layer: their sortOrder is one more than the
				// highest F1 sortOrder, so F1 orders 2 and 5 give 6.
				int maxSortOrder = int.MinValue;
				foreach (ItemSlotInfo si in activeAquariumInfo.dicItemSlotInfo.Values)
				{
					if (maxSortOrder < si.sortOrder &&
						si.nLayer == BF2STAGE_LAYER.F1)
					{
						maxSortOrder = si.sortOrder;
					}
				}
				// With no F1 items the maximum stays int.MinValue and the increment gives
				// int.MinValue + 1, which the next check raises to 0.
				maxSortOrder++;
				
				//
				if (maxSortOrder < 0)	maxSortOrder = 0;
				
				ItemSlotInfo destItemSlotInfo = aquaDATA.aquariumAll[activeAquariumIndex].CreateVirtualItem(aquariumItem.UIID, maxSortOrder);
				if (destItemSlotInfo == null)
				{
					return false;
				}
				
				//
				SaveToLocal();
			}
		}
		
		return true;
	}
	
	//
	public int CompareHappyTimeCheck(CatchedFishInfo x, CatchedFishInfo y)
	{
		// Orders fish by the seconds left before their next coin, which is the table coin time for
		// the grade minus the happy time already built up; sorting with it puts the soonest coin
		// first.
		float xx = GetCreateCoinFishTimeInTable(x) - x.happyTime;
		float yy = GetCreateCoinFishTimeInTable(y) - y.happyTime;
		
		if (xx > yy)	return 1;
		if (xx < yy)	return -1;
		
		return 0;
	}
	
	/// <summary>
	/// Reads a per-grade value from a data table row, indexing the row's data list by the fish
	/// grade cast to int.
	/// </summary>
	public int GetCreateCoinFishTimeInTable(CatchedFishInfo fishInfo)
	{
		return (int)((TableElementDataInt)BF2Table.shared.GetElement_DATA(603000060).datas[(int)fishInfo.userFishInfo.grade]).iValue;	// 물고기 코인 생성 시간 
	}
	public int GetCreateCoinFishInTable(CatchedFishInfo fishInfo)
	{
		return (int)((TableElementDataInt)BF2Table.shared.GetElement_DATA(603000070).datas[(int)fishInfo.userFishInfo.grade]).iValue;	// 물고기 코인 생성 개수
	}
	
	/// <summary>
	/// Rebuilds all scheduled fish notifications from the current fish timers, first removing every
	/// pending notification and ageing the fish.
	/// </summary>
	public void CalculateFishWarningLocalAlarmData()
	{
		// 비지터 모드?
		if (sharedVisit == this)	return;
		
		//
		SENotification.shared.RemoveAllNotification();

		// 시간 갱신 
		UpdateFishLifeTime();
		
		// 초기화 
		listFishWarningAlarmData.Clear();
		
		
		// 총 물고기 개체수 파악
		List<CatchedFishInfo> fishList = new List<CatchedFishInfo>();
		// totalCount only feeds the debug log.
		int totalCount = 0;
		
		// 수족관별 체크 
		foreach (AquariumInfo aqInfo in aquaDATA.aquariumAll)
		{
			// The scan stops at the first disabled aquarium, so enabled aquariums after a disabled
			// one are not counted.
			if (aqInfo.enabled == false)	break;
			
			// 물고기 체크 
			foreach (CatchedFishInfo caughtFishInfo in aqInfo.dicCatchedFishInfo.Values)
			{
				// Slots with a fishID of 0 are skipped.
				if (caughtFishInfo.userFishInfo.fishID > 0)
				{
					fishList.Add(caughtFishInfo);
					totalCount++;
				}
			}
		}
		Debug.Log ("totalCount: " + totalCount.ToString());
		
		fishList.Sort(CompareHappyTimeCheck);
		
		// Walking backwards lets RemoveAt drop entries without skipping the element that follows.
		for (int i = fishList.Count-1; i >= 0; i--)
		{
			int createCoinTime = GetCreateCoinFishTimeInTable(fishList[i]) - fishList[i].happyTime;
			if (fishList[i].lifeTime - createCoinTime < 345600)		// 96시간보다 작으면 삭제 
			{
				fishList.RemoveAt(i);
			}
		}
		
		// With no fish left nothing is scheduled, while the earlier notifications have already
		// been removed above.
		if (fishList.Count <= 0)	return;
		
		//
		int currentFishCheckTime = 0;
		// The soonest fish always gets its own notification at its exact coin time, and the first
		// window then ends one term after it.
		int firstTime = GetCreateCoinFishTimeInTable(fishList[0]) - fishList[0].happyTime;
		
		listFishWarningAlarmData.Add(new AquariumFishWarningLocalAlarmDATA(SEDateTime.UtcNow.AddSeconds(firstTime), GetCreateCoinFishInTable(fishList[0])));	
		
		currentFishCheckTime = checkFishWarningTime_Term + firstTime;
		
		int totalCoinCount = 0;
		
		// Later fish are grouped into 24-hour windows. With coin times 100, 5000, 90000 and 200000
		// seconds: the first fish is sent at 100; 5000 fits the window ending at 86500 and, as
		// 90000 does not, is sent at 86500; 90000 fits the window ending at 172900 and is sent
		// there; 200000 is the last fish and is sent at 259300.
		for (int i = 1; i < fishList.Count; i++)
		{
			int createCoinTime = GetCreateCoinFishTimeInTable(fishList[i]) - fishList[i].happyTime;
			
			// 해당 시간 보다 앞이면 
			if (createCoinTime <= currentFishCheckTime)
			{
				totalCoinCount += GetCreateCoinFishInTable(fishList[i]);
				
				// The last fish closes the open window at once.
				if (i+1 >= fishList.Count)
				{
					listFishWarningAlarmData.Add(new AquariumFishWarningLocalAlarmDATA(SEDateTime.UtcNow.AddSeconds(currentFishCheckTime), totalCoinCount));	
					break;
				}
				else
				{
					int nextCoinTime = GetCreateCoinFishTimeInTable(fishList[i+1]) - fishList[i+1].happyTime;
					// A window is closed only when the next fish falls outside it; the total then
					// restarts for the following window.
					if (nextCoinTime > currentFishCheckTime)
					{
						listFishWarningAlarmData.Add(new AquariumFishWarningLocalAlarmDATA(SEDateTime.UtcNow.AddSeconds(currentFishCheckTime), totalCoinCount));	
						currentFishCheckTime += checkFishWarningTime_Term;
						totalCoinCount = 0;
					}
				}
			}
			// 다음이면 
			else
			{
				// 이전까지 count 더해준 것이 있으면 
				if (totalCoinCount > 0)
				{
					// A fish beyond the window first sends what was gathered, then starts the next
					// window with its own coins.
					listFishWarningAlarmData.Add(new AquariumFishWarningLocalAlarmDATA(SEDateTime.UtcNow.AddSeconds(currentFishCheckTime), totalCoinCount));	
					currentFishCheckTime += checkFishWarningTime_Term;
					
					totalCoinCount = GetCreateCoinFishInTable(fishList[i]);
					
					if (i+1 >= fishList.Count)
					{
						listFishWarningAlarmData.Add(new AquariumFishWarningLocalAlarmDATA(SEDateTime.UtcNow.AddSeconds(currentFishCheckTime), totalCoinCount));	
						break;
					}
				}
				// 이전에 아무것도 없으면 
				else
				{
					// With nothing pending, the fish gets a notification at its own time and a new
					// window starts one term after it.
					listFishWarningAlarmData.Add(new AquariumFishWarningLocalAlarmDATA(SEDateTime.UtcNow.AddSeconds(createCoinTime), GetCreateCoinFishInTable(fishList[i])));	
					
					currentFishCheckTime = createCoinTime + checkFishWarningTime_Term;
				}
			}
		}
		
		// Each list entry becomes a local notification at its UTC time, with the coin count
		// formatted into the body text.
		foreach (var it in listFishWarningAlarmData)
		{
			string ment = BF2Table.shared.GetElement_STRING(404020030).GetString();	// 물고기가 배고파합니다! 
			string coinment = BF2Table.shared.GetElement_STRING(404020070).AppendFormat(0, it.coinCount); // 물고기들로 인해 (코인갯수) Point을 
			SENotification.shared.LocalNotificationAtUTCTime(it.fishWarningDateTime, ment, coinment , enLOCAL_NOTIFICATION_TYPE.FISH_LIFE);
		}
	}
	
	/// <summary>
	/// Variant that lines notifications up on day boundaries instead of on the first fish's time.
	/// It filters and sorts the fish the same way, then groups them into slots at the next start of
	/// day and every 24 hours after; it clears listFishWarningAlarmData but does not refill it,
	/// scheduling straight from a local dictionary.
	/// </summary>
	public void CalculateFishWarningLocalAlarmData_Unconditional()
	{
		// 비지터 모드?
		if (sharedVisit == this)	return;
		
		//
		SENotification.shared.RemoveAllNotification();

		// 시간 갱신 
		UpdateFishLifeTime();
		
		// 초기화 
		listFishWarningAlarmData.Clear();
		
		// 총 물고기 개체수 파악
		List<CatchedFishInfo> fishList = new List<CatchedFishInfo>();
		int totalCount = 0;
		
		// 수족관별 체크 
		foreach (AquariumInfo aqInfo in aquaDATA.aquariumAll)
		{
			if (aqInfo.enabled == false)	break;
			
			// 물고기 체크 
			foreach (CatchedFishInfo caughtFishInfo in aqInfo.dicCatchedFishInfo.Values)
			{
				if (caughtFishInfo.userFishInfo.fishID > 0)
				{
					fishList.Add(caughtFishInfo);
					totalCount++;
				}
			}
		}
		Debug.Log ("totalCount: " + totalCount.ToString());
		
		fishList.Sort(CompareHappyTimeCheck);
		
		for (int i = fishList.Count-1; i >= 0; i--)
		{
			int createCoinTime = GetCreateCoinFishTimeInTable(fishList[i]) - fishList[i].happyTime;
			if (fishList[i].lifeTime - createCoinTime < 345600)		// 96시간보다 작으면 삭제 
			{
				fishList.RemoveAt(i);
			}
		}
		
		if (fishList.Count <= 0)	return;

		// Rounds the current time down to the start of its day and moves one day on, giving the
		// first slot; that slot starts with 0 coins.
		long ticks = (SEDateTime.UtcNow.Ticks - SEDateTime.UtcNow.Ticks % TimeSpan.TicksPerDay); // 하루 단위로 시간을 자름
		ticks += TimeSpan.TicksPerDay;
		DateTime nowShiftedDT = new DateTime(ticks);
		
		Dictionary<DateTime, int> coinCountInTime = new Dictionary<DateTime, int>();
		
		coinCountInTime.Add(nowShiftedDT, 0);
		
		for (int i = 0; i < fishList.Count; i++)
		{
			DateTime nextCheckTime = SEDateTime.UtcNow.AddSeconds(GetCreateCoinFishTimeInTable(fishList[i]) - fishList[i].happyTime);
			
			// 기존 것보다 미래이면 
			if (nextCheckTime.Ticks > nowShiftedDT.Ticks)
			{
				// A fish due after the current slot moves the slot forward by whole terms until it
				// is at or past the fish's time and opens a new key there; the slot only moves
				// forward, so Add never meets a duplicate key. If the first slot is 14 hours away,
				// a fish due in 2 hours adds to it and one due in 20 hours moves the slot 24 hours
				// on and starts a new entry.
				while (nextCheckTime.Ticks > nowShiftedDT.Ticks)
				{
					nowShiftedDT = nowShiftedDT.AddSeconds(checkFishWarningTime_Term);
				}
			
				coinCountInTime.Add(nowShiftedDT, GetCreateCoinFishInTable(fishList[i]));
			}
			else 
			{
				// A fish due on or before the current slot adds its coins to that slot.
				if (coinCountInTime.ContainsKey(nowShiftedDT))
				{
					coinCountInTime[nowShiftedDT] += GetCreateCoinFishInTable(fishList[i]);
				}
			}
		}
		
		foreach (KeyValuePair<DateTime, int > it in coinCountInTime)
		{
			// Slots with no coins, such as an unused first slot, get no notification.
			if (it.Value <= 0)	continue;
			
			//
			string ment = BF2Table.shared.GetElement_STRING(404020030).GetString();	// 물고기가 배고파합니다! 
			string coinment = BF2Table.shared.GetElement_STRING(404020070).AppendFormat(0, it.Value); // 물고기들로 인해 (코인갯수) Point을 
			SENotification.shared.LocalNotificationAtUTCTime(it.Key, ment, coinment , enLOCAL_NOTIFICATION_TYPE.FISH_LIFE);
		}
	}
	
	//
	public bool Save(BinaryWriter binaryWriter)
	{
		// 코드 
		binaryWriter.Write(1000000013);
							
		// Writes the whole state in a fixed order that Load reads back field for field; the
		// leading int is the version Load checks, so any change to this layout must be mirrored in
		// Load under a higher version. Each dictionary and list is written as a count followed by
		// its entries.
		BF2FilePath.SaveModifiedTime(binaryWriter);
		
		// 저장 시간상 문제로 로딩 부분을 변경해서...
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);
		
		// 각각의 수족관에 대해 저장 
		foreach (AquariumInfo aqInfo in aquaDATA.aquariumAll)
		{
			// Per-aquarium block, repeated for each element of aquariumAll in array order; Load
			// walks the same array, so its length must match between save and load.
			binaryWriter.Write(aqInfo.enabled);

			//
			binaryWriter.Write(aqInfo.sizeLevel);

			// FISH의 수는 읽기전에 알 수 없으니 개체수 먼저 기록한 뒤 다시 그만큼만 읽어들여야 함  
			binaryWriter.Write(aqInfo.dicCatchedFishInfo.Count);
			foreach (CatchedFishInfo catchedFishInfo in aqInfo.dicCatchedFishInfo.Values)
			{
				binaryWriter.Write(catchedFishInfo.sn);
				binaryWriter.Write(catchedFishInfo.userFishInfo.fishID);
				binaryWriter.Write((int)catchedFishInfo.userFishInfo.grade);
				binaryWriter.Write(catchedFishInfo.userFishInfo.fWeight);
				binaryWriter.Write(catchedFishInfo.userFishInfo.fLength);
				binaryWriter.Write(catchedFishInfo.lifeTime);
				binaryWriter.Write(catchedFishInfo.eatFoodCount);
				binaryWriter.Write(catchedFishInfo.happyTime);

				// The nickname is always written; Load reads it only for versions from 1000000012
				// on.
				binaryWriter.Write(catchedFishInfo.strFishNickName);
			}
			
			//
			binaryWriter.Write(aqInfo.backgroundID);
			binaryWriter.Write(aqInfo.lightingID);
			
			//
			binaryWriter.Write(aqInfo.dicItemSlotInfo.Count);
			foreach (ItemSlotInfo itemSlotInfo in aqInfo.dicItemSlotInfo.Values)
			{
				binaryWriter.Write(itemSlotInfo.sn);
				binaryWriter.Write(itemSlotInfo.id);
				binaryWriter.Write((int)itemSlotInfo.nLayer);
				binaryWriter.Write(itemSlotInfo.sortOrder);
				binaryWriter.Write(itemSlotInfo.posX);
				binaryWriter.Write(itemSlotInfo.posY);
				binaryWriter.Write(itemSlotInfo.flip);
				binaryWriter.Write(itemSlotInfo.rateIndex);
			}
			
			// 각각 수족관의 포인트 기록 
			binaryWriter.Write(aqInfo.pointFish);
			binaryWriter.Write(aqInfo.pointItem);
			binaryWriter.Write(aqInfo.pointComm);
		}
			
		// 물고기 먹이는 수족관과 상관이 없는 것이므로 따로 저장 
		binaryWriter.Write(aquaDATA.listFishFood.Count);
		foreach (FishFoodInfo fishFoodInfo in aquaDATA.listFishFood)
		{
			binaryWriter.Write(fishFoodInfo.id);
			binaryWriter.Write(fishFoodInfo.count);
			binaryWriter.Write(fishFoodInfo.usedCount);
		}

		// 코인 사용 없어짐
		int coinCount = 0;
		// A zero keeps the coin field in the layout, so the fields after it stay where Load
		// expects them.
		binaryWriter.Write(coinCount);

		//
		binaryWriter.Write(aquaDATA.aquariumElapsedTicks);
		
		//
		binaryWriter.Write(aquaDATA.activeAquariumIndex);
		
		//
		binaryWriter.Write(aquaDATA.aquaJoinCount);
		
		// last fish time
		binaryWriter.Write(aquaDATA.lastFishLifeCheckDateTime.Ticks);

		//
		binaryWriter.Write(aquaDATA.listTomstoneAutoClearedSN.Count);
		foreach (ulong sn in aquaDATA.listTomstoneAutoClearedSN)
		{
			binaryWriter.Write(sn);
		}
		
		return true;
	}
	
	/// <summary>
	/// Reads the layout written by Save into the existing AquariumData and returns false early on
	/// an old version, a failed modified-time check or a failed account check; in those cases
	/// nothing after that point is read.
	/// </summary>
	public bool Load(SEBinaryReader binaryReader)
	{
        // Files with version 1000000010 or lower are refused; 1000000011 is accepted but reads no
        // nicknames and resets the join count.
        int versionCode = binaryReader.ReadInt32();
		if (versionCode <= 1000000010)              // idVerify	
        {
            return false;
        }
		
		if (BF2FilePath.LoadModifiedTime(binaryReader) == false)
		{
			return false;
		}

		// 저장 시간상 문제로 로딩 부분을 변경해서...
		if(AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false)	
		{
			return false;
		}
		
		// 각각의 수족관에 대해 로딩 
		foreach (AquariumInfo aqInfo in aquaDATA.aquariumAll)
		{
			aqInfo.enabled = binaryReader.ReadBoolean();
			
			aqInfo.sizeLevel = binaryReader.ReadByte();
			
			// FISH의 수는 읽기전에 알 수 없으니 개체수 먼저 읽어들이고 그만큼만 다시 읽어들여야 함 
			int catchedFishInfoCount = binaryReader.ReadInt32();
			for (int i = 0; i < catchedFishInfoCount; ++i)
			{
				CatchedFishInfo catchedFishInfo = new CatchedFishInfo();
				
				catchedFishInfo.sn = binaryReader.ReadUInt64();
				catchedFishInfo.userFishInfo.fishID = binaryReader.ReadUInt32();
				catchedFishInfo.userFishInfo.grade = (enFISH_GRADE)binaryReader.ReadInt32();
				catchedFishInfo.userFishInfo.fWeight = binaryReader.ReadSingle();
				catchedFishInfo.userFishInfo.fLength = binaryReader.ReadSingle();
				catchedFishInfo.lifeTime = binaryReader.ReadInt32();
				catchedFishInfo.eatFoodCount = binaryReader.ReadInt32();
				catchedFishInfo.happyTime = binaryReader.ReadInt32();
				
				if (versionCode >= 1000000012)
				{
					catchedFishInfo.strFishNickName = binaryReader.ReadString();
				}
				
				// Entries are added to whatever the dictionary already holds; when a serial number
				// is already present the first entry stays and the later one is dropped.
				if (aqInfo.dicCatchedFishInfo.ContainsKey(catchedFishInfo.sn) == false)
				{
					aqInfo.dicCatchedFishInfo.Add(catchedFishInfo.sn, catchedFishInfo);
				}
			}
			
			//
			aqInfo.backgroundID = binaryReader.ReadUInt32();
			// A zero ID is replaced by a default, so every aquarium has a nonzero background and
			// lighting after load.
			if (aqInfo.backgroundID == 0)	aqInfo.backgroundID = 140200010;	// me_bg_water_deepsea
			
			aqInfo.lightingID = binaryReader.ReadUInt32();
			if (aqInfo.lightingID == 0)		aqInfo.lightingID = 140500010;		// me_lights
			
			// 
			int itemSlotCount = binaryReader.ReadInt32();
			for (int i = 0; i < itemSlotCount; ++i)
			{
				ItemSlotInfo itemSlotInfo = new ItemSlotInfo();
				
				itemSlotInfo.sn = binaryReader.ReadUInt64();
				itemSlotInfo.id = binaryReader.ReadUInt32();
				itemSlotInfo.nLayer = (BF2STAGE_LAYER)binaryReader.ReadInt32();
				itemSlotInfo.sortOrder = binaryReader.ReadInt32();
				
				itemSlotInfo.posX = binaryReader.ReadSingle();
				itemSlotInfo.posY = binaryReader.ReadSingle();
				itemSlotInfo.flip = binaryReader.ReadSByte();
				
				itemSlotInfo.rateIndex = binaryReader.ReadInt32();
				// A stored rateIndex of 0 is read as 3.
				if (itemSlotInfo.rateIndex == 0)	itemSlotInfo.rateIndex = 3;
				
				if (aqInfo.dicItemSlotInfo.ContainsKey(itemSlotInfo.sn) == false)
				{
					aqInfo.dicItemSlotInfo.Add(itemSlotInfo.sn, itemSlotInfo);
				}
			}
			
			// 각각 수족관의 포인트 로드 
			aqInfo.pointFish = binaryReader.ReadUInt32();
			aqInfo.pointItem = binaryReader.ReadUInt32();
			aqInfo.pointComm = binaryReader.ReadUInt32();
		}

		// 물고기 먹이는 수족관과 상관이 없는 것이므로 따로 저장 
		int fishFoodCount = binaryReader.ReadInt32();
		for (int i = 0; i < fishFoodCount; ++i)
		{
			FishFoodInfo fishFoodInfo = new FishFoodInfo();
			fishFoodInfo.id = binaryReader.ReadUInt32();
			fishFoodInfo.count = binaryReader.ReadInt32();
			fishFoodInfo.usedCount = binaryReader.ReadInt32();
			
			// Food entries are appended to listFishFood, not merged with entries already there.
			aquaDATA.listFishFood.Add(fishFoodInfo);
		}
	
		// 코인 사용 없어짐
		int coinCount = binaryReader.ReadInt32();

		//
		aquaDATA.aquariumElapsedTicks = binaryReader.ReadInt64();

		//
		aquaDATA.activeAquariumIndex = binaryReader.ReadByte();
		
		// The join count is kept only from version 1000000013 on.
		aquaDATA.aquaJoinCount = binaryReader.ReadByte();
		if (versionCode < 1000000013)
		{
			aquaDATA.aquaJoinCount = 0;
		}
				
		//
		aquaDATA.lastFishLifeCheckDateTime = new DateTime(binaryReader.ReadInt64());

		//
		int tombstoneAutoClearedCount = binaryReader.ReadInt32();
		// Unlike the lists above, the tombstone list is cleared before reading.
		aquaDATA.listTomstoneAutoClearedSN.Clear();
		for (int i = 0; i < tombstoneAutoClearedCount; ++i)
		{
			aquaDATA.listTomstoneAutoClearedSN.Add(binaryReader.ReadUInt64());
		}
		
		// 완료 처리
		binaryReader.Close();
		
		//
		return true;
	}
	
	//
	public UInt64 GetTotalAquariumPoint()
	{
		// The visit instance reports the visited user's point total, or 0 before that user is
		// known; the own instance reads the profile value.
		if (sharedVisit == this)
		{
			if (visitUserAqaurium == null)	return 0;
			
			return visitUserAqaurium.PointAqua;
		}
		
		//
		return UserProfileInfo.shared.aquaPoint;
	}
	
	/// <summary>
	/// Sums over every aquarium a table-derived point for each living fish and the buy price of
	/// each decoration, background and lighting.
	/// </summary>
	private UInt64 GetTotalFishPoint_AND_ItemPoint()
	{
		UInt64 fishPointTotal = 0;
		UInt64 itemPointTotal = 0;
		
		BF2TableElementObjEnv itemTable_ENV = null;
		
		//
		foreach (AquariumInfo aqInfo in aquaDATA.aquariumAll)
		{
			// 물고기 
			foreach (CatchedFishInfo catchedFishInfo in aqInfo.dicCatchedFishInfo.Values)
			{
				// A fish with ID 0 ends the fish scan of that aquarium, so later fish in it are
				// not counted.
				if (catchedFishInfo.userFishInfo.fishID <= 0)	break;
				
				// 사망 물고기는 제외 
				if (catchedFishInfo.GetFishState() == FISH_STATE.DEAD)	continue;
				
				fishPointTotal += BF2TableElementFish.GetFishPoint(catchedFishInfo.userFishInfo.fishID, catchedFishInfo.userFishInfo.grade, catchedFishInfo.userFishInfo.fWeight);
			}
			
			// 아이템 
			foreach (ItemSlotInfo itemSlotInfo in aqInfo.dicItemSlotInfo.Values)
			{
				// Likewise, an item with ID 0 ends the item scan of that aquarium.
				if (itemSlotInfo.id <= 0)	break;
			
				//
				itemTable_ENV = BF2Table.shared.GetElement_ENV(itemSlotInfo.id);
				
				if (itemTable_ENV != null && itemTable_ENV.ItemInfo != null)
				{
					itemPointTotal += (UInt64)itemTable_ENV.ItemInfo.BuyPrice;
				}
			}
			
			// 배경 
			itemTable_ENV = BF2Table.shared.GetElement_ENV(aqInfo.backgroundID);
			if (itemTable_ENV != null && itemTable_ENV.ItemInfo != null)
			{
				itemPointTotal += (UInt64)itemTable_ENV.ItemInfo.BuyPrice;
			}
			
			// 라이트 
			itemTable_ENV = BF2Table.shared.GetElement_ENV(aqInfo.lightingID);
			if (itemTable_ENV != null && itemTable_ENV.ItemInfo != null)
			{
				itemPointTotal += (UInt64)itemTable_ENV.ItemInfo.BuyPrice;
			}
		}
		
		//
		return fishPointTotal + itemPointTotal;
	}
	
	private UInt64 GetTotalActivityPoint()
	{
		// 수족관에서는 사용 안함 
		return 0;
	}
	
	//
	public void SaveToLocal()
	{
		// Only marks the state dirty; the write happens in the next FixedUpdate, so calling this
		// often is cheap.
		bNeedSaveToLocal = true;
	}
	
	private void FixedUpdate()
	{
		if (bNeedSaveToLocal == true)
		{
			SaveToLocal_Real();
		}
	}
	
	/// <summary>
	/// Completes the achievement once any aquarium would be full, counting its stored fish plus the
	/// fish kept from the current stage; pass false to leave the kept fish out. It walks Shared(),
	/// which is the visit instance in visit mode.
	/// </summary>
	public void CheckAquariumFishFullStateAchievement( bool bKeepFish = true )
	{
		if (UserAchievement.shared.GetAchievementState(701020180) != enACHIEVEMENT_STATE.COMPLETE)
		{
			int keepCount = UserStagePlayingData.shared.GetKeepFishCount();
			if (bKeepFish == false)
				keepCount = 0;
			
			int currentCount = 0;
			int maxCount = 0;
			foreach (AquariumInfo aqInfo in UserAquariumInfo.Shared().GetAquariumData().aquariumAll)
			{
				maxCount = AquariumFishObjectManager.GetAquaFishMax(aqInfo.sizeLevel);
				currentCount = aqInfo.dicCatchedFishInfo.Count;
				
				if (keepCount+currentCount >= maxCount)
				{
					UserAchievement.shared.SetComplete(701020180);
					break;
				}
			}
		}
	}
	
	//
	protected void SaveToLocal_Real()
	{
		//
		if (this != MyShared())
		{
			// Only the own-aquarium instance writes the file; the visit instance returns before
			// its flag is cleared.
			return;
		}
		
		//
		bNeedSaveToLocal = false;
		
		// The flag is cleared before the write, so a failed write is not tried again until
		// SaveToLocal is called again. Cryptography calls Save with its writer and stores the
		// result under the account's file path.
		if (Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserAquariumInfoPath(AccountInfo.shared.GetAccountFileID())) == true)
		{
			Debug.Log("UserAquariumInfo Write Scuccess");
			bLoadedFromLocal = true;	// 저장 하면서 로그인 됨 
		}
		else
		{
			Debug.LogError("UserAquariumInfo Write Failed!");
		}
	}
	
	/// <summary>
	/// Refuses in visit mode. A missing file, a failed decrypt or a rejected Load each leave
	/// bLoadedFromLocal false.
	/// </summary>
	public bool LoadFromLocal()
	{
		if (bVisitMode !=false )		return false;
		
		bool ret = false;
		//
		if (File.Exists(BF2FilePath.GetUserAquariumInfoPath(AccountInfo.shared.GetAccountFileID())))
		{
			SEBinaryReader binaryReader;
			if (Cryptography.DecryptFile(out binaryReader, BF2FilePath.GetUserAquariumInfoPath(AccountInfo.shared.GetAccountFileID())))
			{
				if (Load(binaryReader) == true)
				{
					//
					Debug.Log("UserAquariumInfo LoadFromLocal Success");
					ret = true;
				}
				
				// 완료 처리
				binaryReader.Close();
			}
			else
			{
				Debug.LogError("UserAquariumInfo LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not UserAquariumInfo");
		}
		bLoadedFromLocal = ret;
		return ret;
	}
	
	/// <summary>
	/// Makes local food match the server box: local entries the box lacks are removed, counts
	/// follow the server, and food used locally since the last sync is deducted and reported. With
	/// a server count of 10 and 3 used, the count becomes 7, UseItem is told 3 and the used count
	/// returns to 0; a negative result is clamped to 0.
	/// </summary>
	private void SyncAquariumFoodForServer()
	{
		Debug.Log("UserAquariumInfo - SyncAquariumFoodForServer");
		
		//
		if (BFProxyServer.shared.Server.AquariumBox == null)	return;
		
		// 서버에 없는 것은 제거 
		foreach (FishFoodInfo fishFoodInfo in aquaDATA.listFishFood.ToArray())
		{
			if (BFProxyServer.shared.Server.AquariumBox.Items.ContainsKey(fishFoodInfo.id) == false)
			{
				aquaDATA.listFishFood.Remove(fishFoodInfo);
			}
		}
		
		// 서버 수량으로 변경 
		foreach (uint itemID in BFProxyServer.shared.Server.AquariumBox.Items.Keys)
		{
			// Only fish-food items from the box go into the food list.
			if (BF2TableElement.GetEquipSub(itemID) == enTABLE_EQUIP_SUB.FOOD_FISH)
			{
				bool bNewItem = true;
				
				for (int i = 0; i < aquaDATA.listFishFood.Count; i++)
				{
					if (aquaDATA.listFishFood[i].id == itemID)
					{
						bNewItem = false;
						
						if (aquaDATA.listFishFood[i].usedCount > 0)
						{
							aquaDATA.listFishFood[i].count = BFProxyServer.shared.Server.AquariumBox.Items[itemID] - aquaDATA.listFishFood[i].usedCount;
							if (aquaDATA.listFishFood[i].count < 0)	aquaDATA.listFishFood[i].count = 0;
							BFProxyServer.shared.Server.AquariumBox.UseItem(itemID, (ushort)aquaDATA.listFishFood[i].usedCount);
							
							aquaDATA.listFishFood[i].usedCount = 0;
						}
						else
						{
							aquaDATA.listFishFood[i].count = BFProxyServer.shared.Server.AquariumBox.Items[itemID];
						}
						break;
					}
				}
				
				if (bNewItem == true)
				{
					FishFoodInfo fishFoodInfo = new FishFoodInfo();
					fishFoodInfo.id = itemID;
					fishFoodInfo.count = BFProxyServer.shared.Server.AquariumBox.Items[itemID];					
					
					aquaDATA.listFishFood.Add(fishFoodInfo);
				}
			}
		}
		
		//
		SaveToLocal();
	}
	
	/// <summary>
	/// Settles the fish check time between the local file and the server, loads the fish of each
	/// server aquarium that fits in aquariumAll, then rebuilds notifications on day-aligned slots.
	/// </summary>
	private void SyncAquariumFishForServer()
	{
		Debug.Log("UserAquariumInfo - SyncAquariumFishForServer");
		
		if (BFProxyServer.shared.Server.AquariumBox == null)	return;
		
		bNeedSyncAquariumFishForServer = false;
		// With a local file the local time wins: it is filled from the server, or from now, only
		// when unset, and is then sent to the server if the two differ. Without a local file the
		// server time is taken, falling back to now.
		if (bLoadedFromLocal == true)	// local에 UserAquariumInfo.bin이 존재 했으면 
		{
			if (GetAquariumData().lastFishLifeCheckDateTime.Equals(default(DateTime)))
			{
				DateTime time = BFProxyServer.shared.Server.Me.AquaLastCheckedDate;
				if (time.Equals(default(DateTime)))
				{
					GetAquariumData().lastFishLifeCheckDateTime = SEDateTime.UtcNow;
				}
				else
				{
					GetAquariumData().lastFishLifeCheckDateTime = BFProxyServer.shared.Server.Me.AquaLastCheckedDate;
				}
			}
			
			// 현재 시간과 다르면 서버에 시간 정보 갱신 
			if (ElmeMex.Game.BigFish2.Converter.GetUlong(GetAquariumData().lastFishLifeCheckDateTime) != ElmeMex.Game.BigFish2.Converter.GetUlong(BFProxyServer.shared.Server.Me.AquaLastCheckedDate))
			{
				BFProxyServer.shared.Server.SetUserData(ElmeMex.Game.BigFish2.Converter.GetUlong(GetAquariumData().lastFishLifeCheckDateTime));
				
				//
				Debug.Log("FishCheckTime Ticks = " + GetAquariumData().lastFishLifeCheckDateTime.Ticks);
			}
		}
		else
		{
			//
			GetAquariumData().lastFishLifeCheckDateTime = BFProxyServer.shared.Server.Me.AquaLastCheckedDate;
			
			//
			if (GetAquariumData().lastFishLifeCheckDateTime.Equals(default(DateTime)))
			{
				GetAquariumData().lastFishLifeCheckDateTime = SEDateTime.UtcNow;
			}
		}
		
		//
		AquariumData aquaDATA = GetAquariumData();
		foreach (KeyValuePair<byte, Aquarium> pair in BFProxyServer.shared.Server.AquariumBox.Aquariums)
		{
			byte aquariumIndex = pair.Key;
			
			Aquarium serverAquarium = pair.Value;
			
			// Server indexes beyond the local array are ignored.
			if (aquariumIndex >= aquaDATA.aquariumAll.Length)	continue;
			
			//
			AquariumInfo aquaInfo = aquaDATA.aquariumAll[aquariumIndex];
			
			//
			aquaInfo.LoadFishFromServer(serverAquarium, true);
		}
		
		//
		CalculateFishWarningLocalAlarmData_Unconditional();
	}
	
	/// <summary>
	/// Ages every fish by the real seconds since the last check, times fishTimeLifeSpeed, then
	/// stores now as the last check and schedules a save, even when no time has passed.
	/// </summary>
	public void UpdateFishLifeTime()
	{
		Debug.Log("UserAquariumInfo - UpdateFishLifeTime");
		
		DateTime before = GetAquariumData().lastFishLifeCheckDateTime;
		DateTime now = SEDateTime.UtcNow;
		int spendSeconds = (int)(SEDateTime.UtcNow - GetAquariumData().lastFishLifeCheckDateTime).TotalSeconds * fishTimeLifeSpeed;
		
		if (spendSeconds > 0)
		{
			for (int i = 0; i < aquaDATA.aquariumAll.Length; i++)
			{
				foreach (CatchedFishInfo fishInfo in aquaDATA.aquariumAll[i].dicCatchedFishInfo.Values)
				{
					// A fish marked new skips one update and loses the mark, so time from before
					// it arrived is not charged to it.
					if (fishInfo.bIsNewFish)
					{
						fishInfo.bIsNewFish = false;
						continue;
					}
					
					if (fishInfo.GetFishState() != FISH_STATE.DEAD)
					{
						if (fishInfo.GetFishState() == FISH_STATE.HAPPY)
						{
					        // A happy fish gains happy time only from life above 96 hours:
					        // lifeTime 400000 with 10000 seconds spent gives min(54400, 10000) =
					        // 10000 more happy time and a lifeTime of 390000.
					        int iHappyTime = fishInfo.lifeTime - (4*24*60*60);      // 96시간 
					        if (iHappyTime > 0)
					        {
                        		fishInfo.happyTime += Mathf.Min(iHappyTime, spendSeconds);
					        }
						}
						
						// Life that would reach zero or below is held at 1 instead; dead fish are
						// also set to 1.
						if (fishInfo.lifeTime >= 0 && fishInfo.lifeTime - spendSeconds <= 0)
							fishInfo.lifeTime = 1;
						else
	                        fishInfo.lifeTime -= spendSeconds;
					}
					else
					{
						fishInfo.lifeTime = 1;
					}
				}
			}
		}

		//
		GetAquariumData().lastFishLifeCheckDateTime = now;
		SaveToLocal();
	}
	
	/// <summary>
	/// Applies fish gifts waiting on the server: each matching living fish gets one
	/// AddFishLifeTime(0) per gifted food, and the gift is then reported as received.
	/// </summary>
	private void SyncCaughtFishGiftsFromServer()
	{
		// 메일 읽지 않은 상태로 로그인 처리에 리턴된 경우에 대한 대비 
		if (BFProxyServer.shared.Server.IsInitialized == false)	return;
		if (BFProxyServer.shared.Server.IsLogin == false)	return;
		
		//
		if (BFProxyServer.shared.Server.Me.CaughtFishGifts == null)
		{
			Debug.Log("CaughtFishGifts = null");
			return;
		}
		
		//
		if (BFProxyServer.shared.Server.Me.CaughtFishGifts.Count == 0)
		{
			return;
		}
		
		// The gifts are copied to an array before the loop.
		CaughtFishGift[] caughtFishGifts = new CaughtFishGift[BFProxyServer.shared.Server.Me.CaughtFishGifts.Count];
		BFProxyServer.shared.Server.Me.CaughtFishGifts.Values.CopyTo(caughtFishGifts, 0);
		
		List<ulong> receivedCFGiftSNs = new List<ulong>();
		foreach (CaughtFishGift giftInfo in caughtFishGifts)
		{
			// 받은 물고기 찾기 
			CatchedFishInfo catchedFishInfo = GetAquariumData().GetCaughtFishByServerSN(giftInfo.CaughtFishSN);
			// A gift whose fish is not found is neither applied nor reported; a dead fish's gift
			// is reported without being applied.
			if (catchedFishInfo == null)
			{
				Debug.Log("noting matching fish");
				continue;
			}
			
			//
			if (catchedFishInfo.GetFishState() != FISH_STATE.DEAD)
			{
				for (int i = 0; i < giftInfo.CntFood; i++)
				{
					catchedFishInfo.AddFishLifeTime(0);
				}
			}
			
			// 메일 받은 처리 - 이경우에 따로 할 것이 없었다 
			receivedCFGiftSNs.Add(giftInfo.CFGiftSN);
		}
		
		// 이벤트 받은 처리 
		BFProxyServer.shared.Server.Me.ReceiveCFGift(receivedCFGiftSNs);
	}

	/// <summary>
	/// Mirrors which aquariums exist: all are disabled first, then every aquarium the server lists
	/// that fits in the local array gets its objects from LoadObjectFromServer; aquariums the
	/// server does not list stay disabled.
	/// </summary>
	private void SyncAquariumObjectForServer()
	{
		Debug.Log("UserAquariumInfo - SyncAquariumObjectForServer");
		
		if (BFProxyServer.shared.Server.AquariumBox == null)	return;
		
		bNeedSyncAquariumObjectForServer = false;
		
		// 전체 disabled 처리 
		AquariumData aquaDATA = GetAquariumData();
		foreach (AquariumInfo aqInfo in aquaDATA.aquariumAll)
		{
			aqInfo.enabled = false;
		}
		
		//
		foreach (KeyValuePair<byte, Aquarium> pair in BFProxyServer.shared.Server.AquariumBox.Aquariums)
		{
			byte aquariumIndex = pair.Key;
			
			Aquarium serverAquarium = pair.Value;
			
			if (aquariumIndex >= aquaDATA.aquariumAll.Length)	continue;
			
			//
			AquariumInfo aquaInfo = aquaDATA.aquariumAll[aquariumIndex];
			
			//
			aquaInfo.LoadObjectFromServer(serverAquarium, true);
		}
		
		//
		SaveToLocal();
	}

        ////////////////////////////////////////////////////////////////////////////////

	//
	public void SyncToServer(Action<bool> actionSyncResult_)
	{
		// 비지터 모드이면 저장하지 않음
		if (bVisitMode == true)
		{
			// Visit mode never syncs and reports success at once.
			if (actionSyncResult_ != null)
			actionSyncResult_(true);
			return;
		}
		
		//
		actionSyncResult = actionSyncResult_;
		
		// 내 수족관만 동기화 
		if (BFProxyServer.shared.Server.AquariumBox == null)
		{
			// Before the box is loaded, the full request chain runs: GET_AQUARIUM_INFO, then one
			// detail request per aquarium, ending in ServerEventHandler with the callback.
			RequestIfLogin(requestSend_GetAquariumInfo);
		}
		else	// 다른 사람 수족관 구경 후, 다시 내 수족관 돌아왔을 때 수족관 데이터를 다시 동기화 해야함!!!
		{
			if (BFProxyServer.shared.Server.Me.CaughtFishGifts != null &&
				BFProxyServer.shared.Server.Me.CaughtFishGifts.Count > 0)
			{
				// With the box already loaded, gifts are applied first, then objects and fish only
				// when flagged, and food every time; the callback then runs synchronously.
				SyncCaughtFishGiftsFromServer();
			}
			
			//
			if (bNeedSyncAquariumObjectForServer == true)
			{
				SyncAquariumObjectForServer();
			}
			
			//
			if (bNeedSyncAquariumFishForServer == true)
			{
				SyncAquariumFishForServer();
			}

            // 먹이 정보 갱신 	
            SyncAquariumFoodForServer();

            // 동기화 완료 
			actionSyncResult(true);
		}
	}
	
	/// <summary>
	/// Receives whether a connection is available; with one it marks the wait and sends the info
	/// request, without one it reports failure to the stored callback.
	/// </summary>
	private bool requestSend_GetAquariumInfo(bool bConnect)
	{
		if (bConnect == true)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_AQUARIUM_INFO);
			
			//
			BFProxyServer.shared.Server.GetAquariumInfo();
			
			//
			return true;
		}
		
		//
		actionSyncResult(false);
		return false;
	}
	
	//
	public void GetVisitAquarimRequest(byte aquaIndex)
	{
		// 비지터 모드? 
		if (sharedVisit == null)	return;
		
		//
		if (aquaDATA.aquariumAll.Length <= aquaIndex)	return;
		
		//
		if (aquaDATA.aquariumAll[aquaIndex].enabled == false)
		{
			return;
		}
		
		//
		if (aquaDATA.aquariumAll[aquaIndex].bLoadedFromServer == true)
		{
			// An aquarium already loaded is shown at once: index 1 or 2 switches the screen to the
			// second or third aquarium, and index 0 switches nothing.
			if (AquariumPlay.shared != null)
			{
				if (aquaIndex == 1)
					AquariumPlay.shared.AquariumUIShared.OnAquaChange2(true);
				else if (aquaIndex == 2)
					AquariumPlay.shared.AquariumUIShared.OnAquaChange3(true);
			}
			return;
		}
		
		// Otherwise the aquarium is fetched for the visited user, and the result arrives in
		// GetUserAquariumResult_VisitAquariumRequest.
		PacketHandler_GetUserAquarium.GetUserAquarium(AquariumPlay.enterAquariumOtherUserName, aquaIndex, GetUserAquariumResult_VisitAquariumRequest);
	}
	
	private void GetUserAquariumResult_VisitAquariumRequest(UserAquarium userAquarium, List<byte> aquas, uint retCode)
	{
		// A user-side timeout is dropped silently; any other error shows a try-again-later dialog.
		if (retCode == (uint)enOPERATION_TIMEOUT.USER)	return;

		if (retCode != 0)
		{
			GUIGlobalDialog.Create_Confirm(null).Show(401060290);
			return;
		}
		
		//
		if (GetbVisitMode() == false)	return;
		
		// The result is dropped when visit mode has ended in the meantime or the aquarium number
		// is beyond the local array; otherwise it is loaded into Shared(), which is the visit
		// instance.
		if (UserAquariumInfo.Shared().GetAquariumData().aquariumAll.Length <= userAquarium.Aquarium.AquaNum)	return;
		
		UserAquariumInfo.Shared().GetAquariumData().aquariumAll[userAquarium.Aquarium.AquaNum].LoadFromServer(userAquarium.Aquarium, false);
		
		if (AquariumPlay.shared != null)
		{
			// 화면 갱신
			if (userAquarium.Aquarium.AquaNum == 1)
				AquariumPlay.shared.AquariumUIShared.OnAquaChange2(true);
			else if (userAquarium.Aquarium.AquaNum == 2)
				AquariumPlay.shared.AquariumUIShared.OnAquaChange3(true);
			
			AquariumPlay.shared.RefreshCurrentAquariumPlayTotalFishCount();
		}
	}
	
	/// <summary>
	/// Sends a like for the visited user, but only in visit mode and once that user is known.
	/// </summary>
	public void GetVisitAquariumLikeIt()
	{
		// 비지터 모드? 
		if (sharedVisit == null)	return;
		
		// 보낼 애가 없네 
		if (visitUserAqaurium == null)	return;
		
		//
		Request(requestSend_LikeIt);
	}
	
	/// <summary>
	/// With a connection it sends the like action to the visited user's SN; without one it opens a
	/// retry dialog that calls this method again.
	/// </summary>
	private bool requestSend_LikeIt(bool bConnect)
	{
		if (bConnect == true)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.DO_ACTION);
			
			// 좋아요 1 (종류)
			// 타겟 USN
			// param1 사용하지 않음
			// param2 사용하지 않음
			// param3 사용하지 않음
			BFProxyServer.shared.Server.DoAction(1, visitUserAqaurium.UserSN, 0, 0, 0);
			
			return true;
		}
		
		//
		OpenRetryDialog(requestSend_LikeIt, null);
		return false;
	}
	
	//
	private bool deleMyAquariumMove()
	{
		//
		if (AquariumPlay.shared != null)
		{
			AquariumPlay.shared.MoveMyAquarium();
		}
		
		//
		return true;
	}
	
	/// <summary>
	/// The visit instance handles only like results and disconnects; the own instance handles the
	/// sync chain and the aquarium update notices.
	/// </summary>
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		if (sharedVisit == this)
		{
			switch (code)
			{
			case NOTIFY_EVENT_CODE.DO_ACTION:
				if (bWaitingResponse == false)	break;
				
				//
				bWaitingResponse = false;
				
				// When the other-aquarium message is enabled, closing the dialog, or a success,
				// calls MoveMyAquarium through deleMyAquariumMove.
				DelegateMethod_Dialog_Btn ok = null;
				if (AquariumPlay.bOtherAquariumEnterMessageShow == true)
				{
					ok = deleMyAquariumMove;
				}
				
				if (retCode == (uint)COMMAND_RESULT.ALREADY_ACTED)
				{
					GUIGlobalDialog.Create_Confirm(ok).Show(404060150);	// 이미 평가했습니다.
				}
				else if (retCode != 0)
				{
					GUIGlobalDialog.Create_Confirm(ok).Show(401060290);	// 잠시 후에 다시 시도해 주세요.
				}
				else
				{
					// The like is taken: the Cool achievement and its popup.
					if (AquariumPlay.shared != null)
						AquariumPlay.shared.AquariumUIShared.GiveCoolSuccess();
					if (ok != null)
						ok();
				}
				
				if (AquariumPlay.shared != null)
				{
					AquariumPlay.shared.AquariumUIShared.GiveButtonFadeOut();
				}
				break;
			case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
				if (bWaitingResponse == true)
				{
					// Only a lost like request is offered a retry, and GiveCoolTryProcess is then
					// called on the UI.
					if (delegateSendPacket_Called == requestSend_LikeIt)
					{
						OpenRetryDialog(requestSend_LikeIt, null);
						if (AquariumPlay.shared.AquariumUIShared != null)
						{
							AquariumPlay.shared.AquariumUIShared.GiveCoolTryProcess();
						}
					}
				}
				
				bWaitingResponse = false;
				break;
			}
			
			//
			return;
		}
		
		//
		switch (code)
		{
		case NOTIFY_EVENT_CODE.PLAY_SINGLE_RESULT:
			if (retCode == 0)
			{
				// A successful single play can change the fish, so the fish sync is flagged for
				// the next SyncToServer.
				bNeedSyncAquariumFishForServer = true;
			}
			break;
		case NOTIFY_EVENT_CODE.GET_AQUARIUM_DETAIL:
			if (bWaitingResponse == true)
			{
				requested_AquaDetail_Count--;
				
				// The last detail response finishes the chain; while the aquarium screen exists,
				// the object and fish syncs are deferred as flags, and otherwise they run at once.
				if (requested_AquaDetail_Count <= 0)
				{
				
					bWaitingResponse = false;
					
					// 수족관 화면 process 내에서 처리
					if (AquariumPlay.shared != null)
					{
						bNeedSyncAquariumObjectForServer = true;
						bNeedSyncAquariumFishForServer = true;
					}
					else	// Free Play process 내에서 처리 
					{
						SyncAquariumObjectForServer();
						SyncAquariumFishForServer();
					}
					SyncAquariumFoodForServer();
					
					//
					actionSyncResult(true);
				}
			}
			break;
		case NOTIFY_EVENT_CODE.NOTIFY_AQUA_ITEM_UPDATED:
			SyncAquariumFoodForServer();
			
			// 송/수신 알림 
			if (param1 != null)
			{
			// For a fish-food item the UI slot comes from the ID as (id % 1000 / 10) - 1, so an ID
			// ending in 020 refreshes slot 1.
			if (BF2TableElement.GetEquipSub((uint)param1) == enTABLE_EQUIP_SUB.FOOD_FISH)
			{
				if (AquariumPlay.shared != null)
				{
					if (AquariumPlay.shared.AquariumUIShared != null)
					{
						// 물고기 먹이 	
						AquariumPlay.shared.AquariumUIShared.RefreshFFTextCount( (int)((uint)param1 % 1000 / 10) - 1 );
					}
				}
				}
			}
			break;
		case NOTIFY_EVENT_CODE.NOTIFY_AQUA_OBJECT_UPDATED:
			// On the aquarium screen the object sync waits for the next SyncToServer; elsewhere it
			// runs at once.
			if (AquariumPlay.shared != null)	// 수족관 화면이면 
			{
				bNeedSyncAquariumObjectForServer = true;
			}
			else
			{
				SyncAquariumObjectForServer();
			}
			break;
		case NOTIFY_EVENT_CODE.GET_AQUARIUM_INFO:
			if (bWaitingResponse == true)
			{
				bWaitingResponse = false;
				if (retCode == 0)
				{
					// 등록된 수족관의 개수 만큼 상세데이터를 요청해야 한다.
					requested_AquaDetail_Count = 0;
					// One detail request goes out per aquarium in the box, and the count tracks
					// how many answers are still due.
					foreach (byte aquaIndex in BFProxyServer.shared.Server.AquariumBox.Aquariums.Keys)
					{
						requested_AquaDetail_Count++;
						bWaitingResponse = true;
						
						GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.GET_AQUARIUM_DETAIL);
                        BFProxyServer.shared.Server.GetAquariumDetail(aquaIndex);
					}
					
					//
					if (requested_AquaDetail_Count == 0)
					{
						// With no aquariums there is nothing to wait for, so the sync ends here.
						actionSyncResult(true);
					}
				}
				else
				{
					actionSyncResult(false);
				}
			}
			break;
		case NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			if (bWaitingResponse == true)
			{
				// A disconnect during the chain resets the pending count and reports failure.
				requested_AquaDetail_Count = 0;
				
				actionSyncResult(false);
			}
			
			bWaitingResponse = false;
			break;
		}
	}
	
	//
	public void ItemSlotInfo_AdjustSortOrder()
	{
		foreach (AquariumInfo aqInfo in GetAquariumData().aquariumAll)
		{
			aqInfo.AdjustSortOrder();
		}
	}
	
	protected override void OnDestroy()
	{
		// On application quit nothing is cleaned up, base OnDestroy included.
		if (BF2Global.bOnApplicationQuit)	return;
		
		base.OnDestroy();
		
		//
		if (this == shared)
		{
			// Losing the own instance also ends visit mode, which destroys the visit instance.
			shared = null;
			if (sharedVisit != null)
			{
				SetbVisitMode(false);
			}
		}
		
		//
		if (this == sharedVisit)
		{
			// Clearing the slot lets the next Shared() call in visit mode create a fresh instance.
			sharedVisit = null;
		}
	}
}
