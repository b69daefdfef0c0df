/*
 * Client-side aquarium state: item placements, caught fish with remaining lifetimes, fish-food
 * stock, and three aquarium slots. Item and fish classes convert local fields to and from server
 * integers: hundredths with an offset and a flip sign, layer packed with sort order, and lifetime
 * shifted by seven days. LoadFromServer reconciles an AquariumInfo with a server Aquarium. For the
 * player's own aquarium, local values that differ are sent back. AquariumData owns the slots and a
 * static counter of virtual serials.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ElmeMex.Game.BigFish2;

[System.Serializable]
public class FishFoodInfo
{
	public uint id;
	public int count;
	public int usedCount;
}

[System.Serializable]
public class ItemSlotInfo
{
	public ulong sn;
	public uint id;
	public BF2STAGE_LAYER nLayer;
	public int sortOrder;
	public float posX, posY;
	public bool bSync;
	public sbyte flip = 1; //-1 or 1
	public int rateIndex = 3;
	
	/// <summary>
	/// The getter first truncates posX to two decimals and stores that back, then returns
	/// hundredths plus 2000, signed by flip: posX 12.345 with flip -1 gives posX 12.34 and -3234.
	/// The setter reverses this. The value must be nonzero, since its sign is taken by dividing by
	/// its absolute value.
	/// </summary>
	public int ServerPosXAndFlip
	{
		get
		{
			posX = (int)(posX*100) / 100.0f;
			return ((int)(posX*100)+2000) * flip;
		}
		set
		{
			flip = (sbyte)(value/Mathf.Abs(value));
			posX = (Math.Abs(value) - 2000)/100.0f;
		}
	}
	public int ServerPosY
	{
		get
		{

			posY = (int)(posY*100) / 100.0f;
			return (int)(posY * 100);
		}
		set
		{
			posY = value / 100.0f;
		}
	}
	/// <summary>
	/// Layer 2 with order 15 packs to 20000015, and the setter splits it back by division and
	/// remainder; this round-trips only while sortOrder stays between 0 and 9,999,999.
	/// </summary>
	public int ServerLayerSeq
	{
		get
		{
			return (int)nLayer*10000000 + sortOrder;
		}
		set
		{
			nLayer = (BF2STAGE_LAYER)(value/10000000);
			sortOrder = value%10000000;
		}
	}
	public int BuyPrice
	{
		get
		{
			BF2TableElementItemInfo tableElementItemInfo = BF2Table.shared.GetItemInfo(id);
			if(tableElementItemInfo==null)
				return 0;
			return  tableElementItemInfo.BuyPrice;
		}
	}
	public sbyte ThemeIndex //테마번호
	{
		get{
			// This is the ten-thousands digit of id: 140234567 % 100000 is 34567, and dividing by
			// 10000 gives 3.
			return (sbyte)((id%100000)/10000);
		}
	}
	public AQUA_ITEM_TYPE Type
	{
		get
		{
			return BF2TableElementObjEnv.GetAquaItemType(id);	
		}
	}
	
	public void Set(uint id_, BF2STAGE_LAYER nLayer_, int sortOrder_,float posX_,float posY_, sbyte flip_, int rate_)
	{
		id = id_;
		nLayer = nLayer_;
		sortOrder = sortOrder_;
		posX = posX_;
		posY = posY_;
		flip = flip_;
		rateIndex = rate_;
	}
	
	public ItemSlotInfo SetItemSlotInfoDefault()
	{
		SetItemSlotInfoDefault(id, sortOrder);
		return this;
	}
	
	/// <summary>
	/// Resets to layer F1, position 480,320, unflipped, rate index 3; sn and bSync keep their
	/// values.
	/// </summary>
	public ItemSlotInfo SetItemSlotInfoDefault(uint id_,int itemSortOrder_)
	{
		id = id_;
		nLayer = BF2STAGE_LAYER.F1;
		sortOrder = itemSortOrder_;
		posX = 480;
		posY = 320;
		flip = 1;
		rateIndex = 3;
		return this;
	}
	
	/// <summary>
	/// Copies every field except sn and bSync, and returns the target for chaining.
	/// </summary>
	public ItemSlotInfo CopyTo(ItemSlotInfo itemSlotInfo)
	{
		itemSlotInfo.id = id;
		itemSlotInfo.nLayer = nLayer;
		itemSlotInfo.sortOrder = sortOrder;
		itemSlotInfo.posX = posX;
		itemSlotInfo.posY = posY;
		itemSlotInfo.flip = flip;
		itemSlotInfo.rateIndex = rateIndex;
		return itemSlotInfo;
	}
	
	public void Clear()
	{
		id=0;
		nLayer = BF2STAGE_LAYER.F1;
		sortOrder = 0 ;
		posX = 0 ;
		posY = 0 ;
		flip = 1 ;
		rateIndex = 3;
	}
}


[System.Serializable]
public class CatchedFishInfo
{
	public ulong sn;
	public string strFishNickName = string.Empty;
	public stUserFishInfo userFishInfo;
	public bool bIsNewFish; // and never eatFood;
	public int lifeTime;
	public int eatFoodCount;
	public int happyTime;
	
	/// <summary>
	/// The server counts seconds shifted up by 604800 (seven days): lifeTime -10000 is sent as
	/// 594800, and anything below -604800 reads as 0.
	/// </summary>
	public uint ServerLifeTime
	{
		get
		{
			int timeSec = lifeTime + 604800;
			if(timeSec < 0)
				timeSec = 0; // 무슨 문제인지는 모르겠지만 그동안 자꾸 음수로 떨어지곤 했음.
			return (uint)timeSec;
		}
		set
		{lifeTime = (int)value - 604800;}
	}
	
	public bool IsEqual(CatchedFishInfo info)
	{
		return sn == info.sn;
	}
	
	/// <summary>
	/// Thresholds in seconds: above 345600 (96 h) is HAPPY, above 259200 (72 h) NORMAL, above 0
	/// ANGRY, otherwise DEAD.
	/// </summary>
	public FISH_STATE GetFishState()
	{
		if(lifeTime > 345600)
			return FISH_STATE.HAPPY;
		if(lifeTime > 259200)
			return FISH_STATE.NORMAL;
		if(lifeTime > 0) 
			return FISH_STATE.ANGRY;
		return FISH_STATE.DEAD;
	}
	
	/// <summary>
	/// True only when lifeTime lies in (0, 86400]; more than a day is not hungry, and 0 or less is
	/// dead.
	/// </summary>
	public bool bIsHungry()
	{
		if(lifeTime > 86400)
			return false;
		else if(GetFishState() == FISH_STATE.DEAD)
			return false;
		return true;
	}
	
	public int GetFishTombStoneAutoClearDay()
	{
		// With lifeTime -172800 this gives 432000/86400+1 = 6; at -604800 or below the result is
		// 1.
		int day = (604800 + lifeTime) / 86400 + 1;
		if(day < 1)
			day = 1;
		return day;
	}
	
	//FFIndex=> 0base Index
	public void AddFishLifeTime(int FFIndex)
	{
		// One multiplier per food kind, so FFIndex must be 0 to 4.
		int[] percentArr = new int[]{1,2,3,6,12};
		//해당 어항중 한 물고기에게 주사료
		BF2TableElementData elem = BF2Table.shared.GetElement_DATA(603000050);//밥줄 때 몇초 늘릴 것인가
		if(elem!=null)
		{
			// Base seconds come from the data row, indexed by grade; base 3600 with FFIndex 3
			// gives 21600.
			int oneSecFeeding = ((elem.datas[(int)userFishInfo.grade]) as TableElementDataInt).iValue * percentArr[FFIndex];
			// A HAPPY fish adds the gain to what it has. Any other fish, DEAD included, is set to
			// 96 hours plus the gain, so lifeTime 1000 with gain 21600 becomes 367200.
			if(GetFishState()==FISH_STATE.HAPPY)
			{
				lifeTime += oneSecFeeding;
			}
			else
			{
				lifeTime = 60 * 60*96+oneSecFeeding;
			}
			
			if(lifeTime > 604800)
				lifeTime = 604800; // 최고 7일 제한.
			++eatFoodCount;
		}
	}
	
	public int FishAffectionIndex()
	{
		// Gives 0 for up to 10 meals, 1 for 11 to 30, and 2 above 30.
		if(eatFoodCount > 30)
		{
			return 2;
		}
		else if(eatFoodCount > 10)
		{
			return 1;
		}
		return 0;
	}
	
	public void CopyInfo(CatchedFishInfo fishInfo)
	{
		sn			= fishInfo.sn;
		userFishInfo= fishInfo.userFishInfo;
		bIsNewFish	= fishInfo.bIsNewFish;
		lifeTime	= fishInfo.lifeTime;
		eatFoodCount= fishInfo.eatFoodCount;
		happyTime	= fishInfo.happyTime;
		strFishNickName = fishInfo.strFishNickName;
	}
	
	public bool bIsPermissionBaitFish()
	{
		BF2TableElementFish tempTableElemeFish = BF2Table.shared.GetElement_FISH(userFishInfo.fishID);
		if(tempTableElemeFish==null)
			return false; //테이블에서 물고기 정보를 못찾으면 사료로 쓸수 없다.
		if(tempTableElemeFish.IsAncientFish())
		{
			return false; //고대어는 사료로 쓸 수 없음.
		}
		if((int)userFishInfo.grade<(int)enFISH_GRADE.BIG)
			return false; //골드 미만은 사료로 쓸 수가 없다.
		return true;
	}
}

[System.Serializable]
public class AquariumInfo
{
	public byte sizeLevel = 4;
	public Dictionary<ulong, CatchedFishInfo> dicCatchedFishInfo = new Dictionary<ulong, CatchedFishInfo>();
	public uint backgroundID = 140200010;
	public uint lightingID = 140500010;
	public Dictionary<ulong, ItemSlotInfo> dicItemSlotInfo = new Dictionary<ulong, ItemSlotInfo>();
	public bool bLoadedFromServer;
	public bool enabled;
	
	public uint pointFish;
	public uint pointItem;
	public uint pointComm;
	
	/// <summary>
	/// Returns null once 100 items exist. Otherwise it decrements the static virtualSN, recursing
	/// until the serial is unused here, so virtual serials count down from ulong's maximum.
	/// </summary>
	public ItemSlotInfo CreateVirtualItem(uint itemID, int order)
	{
		if(dicItemSlotInfo.Count >= 100)
			return null;
		AquariumData.virtualSN--;
		if(dicItemSlotInfo.ContainsKey(AquariumData.virtualSN))
			return CreateVirtualItem(itemID, order);
		ItemSlotInfo newInfo = new ItemSlotInfo();
		newInfo.SetItemSlotInfoDefault(itemID, order);
		newInfo.sn = AquariumData.virtualSN;
		dicItemSlotInfo.Add(AquariumData.virtualSN, newInfo);
		return newInfo;
	}
	
	// 서버에서 i32 같은 자료형이 안드로이드에선 signed 로 받아지기 때문에 넉넉하게 처리함.
	public void AdjustSortOrder()
	{
		List<ItemSlotInfo> dicValues = new List<ItemSlotInfo>();
		dicValues.InsertRange(0, dicItemSlotInfo.Values);
		dicValues.Sort((ItemSlotInfo x, ItemSlotInfo y) => {return x.sortOrder.CompareTo(y.sortOrder);});
		bool bNeedAdjust = false;
		foreach(ItemSlotInfo itemInfo in dicValues)
		{
			if(itemInfo.sortOrder > 9000000)//autoChangeX 누적되었다면
			{
				bNeedAdjust = true;
				break;
			}
		}

		if(bNeedAdjust)
		{
			int temp = 0;
			foreach(ItemSlotInfo itemInfo in dicValues)
			{
				itemInfo.sortOrder = temp++;
			}
		}
	}
	
	public void LoadFromServer(Aquarium aquarium, bool bMyAquarium)
	{
		this.enabled = true;
		LoadObjectFromServer(aquarium, bMyAquarium);
		LoadFishFromServer(aquarium, bMyAquarium);
		this.bLoadedFromServer = true;
	}
	
	public void LoadObjectFromServer(Aquarium aquarium, bool bMyAquarium)
	{
		this.enabled = true;

		// 어항 정보 관련 처리
		sizeLevel = (byte)(5-aquarium.Grade); // 서버에서는 크기가 5가 제일 작지만 oj 에선 4가 가장 작아서 스위치
		if(sizeLevel<0)
			sizeLevel=0;

		pointFish = 0;
		pointItem = 0;
		pointComm = 0;
		backgroundID = 140200010;
		lightingID = 140500010;

		// 아이템 정보 관련 처리
		int itemOrderMax = 1;
		List<ItemSlotInfo> listRemoveItemInfo = new List<ItemSlotInfo>();
		foreach(ItemSlotInfo item in dicItemSlotInfo.Values)
		{
			if(!aquarium.PositionedItems.ContainsKey(item.sn))
			{
				listRemoveItemInfo.Add(item);
				continue;
			}
			if(item.nLayer == BF2STAGE_LAYER.F1 && itemOrderMax < item.sortOrder)
				itemOrderMax = item.sortOrder;
		}
		foreach(ItemSlotInfo item in listRemoveItemInfo)
		{
			dicItemSlotInfo.Remove(item.sn);
		}

		PositionedObject[] positionedItemArr = new PositionedObject[aquarium.PositionedItems.Count];
		aquarium.PositionedItems.Values.CopyTo(positionedItemArr, 0);
		foreach(PositionedObject item in positionedItemArr)
		{
			switch(BF2TableElementObjEnv.GetAquaItemType(item.ItemCode))
			{
			case AQUA_ITEM_TYPE.BG:
				backgroundID = item.ItemCode;
				break;
			case AQUA_ITEM_TYPE.SHINE:
				lightingID = item.ItemCode;
				break;
			case AQUA_ITEM_TYPE.OBJECT:
			case AQUA_ITEM_TYPE.PATTERN_OBJECT:
				if(!dicItemSlotInfo.ContainsKey(item.SN))
				{
					ItemSlotInfo itemInfo = new ItemSlotInfo();
					itemInfo.sn = item.SN;
					itemInfo.id = item.ItemCode;
					itemInfo.ServerPosXAndFlip = item.PosX;
					itemInfo.ServerPosY = item.PosY;
					// Server -1000/-1000 marks an unplaced item. It goes on F1 above all F1 items
					// at rate index 3, keeping the position decoded from -1000.
					if(item.PosY ==	-1000 && item.PosX ==	-1000)
					{
						itemInfo.nLayer = BF2STAGE_LAYER.F1;
						itemInfo.rateIndex = 3;
						++itemOrderMax;
						itemInfo.sortOrder = itemOrderMax;
					}
					else
					{
						// Placed items take layer, order and scale from the server.
						itemInfo.ServerLayerSeq = item.LayerAndSeq;
						itemInfo.rateIndex = item.Scale;
					}
					dicItemSlotInfo.Add(itemInfo.sn, itemInfo);
				}
				else
				{
					ItemSlotInfo itemInfo = dicItemSlotInfo[item.SN];
					// A known serial with a new item code is reset to the -1000 markers and takes
					// the server's layer and scale.
					if(itemInfo.id != item.ItemCode)
					{
						itemInfo.id = item.ItemCode;
						itemInfo.ServerPosXAndFlip = -1000;
						itemInfo.ServerPosY = -1000;
						itemInfo.ServerLayerSeq = item.LayerAndSeq;
						itemInfo.rateIndex = item.Scale;
					}
					
					//돌아 가면서 처리하면, 불편해서 적당히 여기서 처리 하도록 합시다.
					if((itemInfo.ServerPosXAndFlip != item.PosX
					    || itemInfo.ServerPosY != item.PosY
					    || itemInfo.ServerLayerSeq != item.LayerAndSeq
					    ))
					{
						// Sends the local position, scale and layer only while logged in and only
						// for the player's own aquarium, so local values replace the server's.
						if(BFProxyServer.shared.Server.IsLogin && bMyAquarium)
						{
							BFProxyServer.shared.Server.AquariumBox.PositionItem(aquarium.AquaNum, item.SN, itemInfo.ServerPosXAndFlip, itemInfo.ServerPosY,itemInfo.rateIndex,itemInfo.ServerLayerSeq);

							Debug.Log("AquariumObject Position Updated!!!!!!!!!!!!");
						}
						
					}
				}
				break;
			}
		}
	}
	
	public void LoadFishFromServer(Aquarium aquarium, bool bMyAquarium)
	{
		this.enabled = true;
		// 물고기 정보 관련 처리
		List<CatchedFishInfo> listRemoveFishInfo = new List<CatchedFishInfo>();
		foreach(CatchedFishInfo fishInfo in dicCatchedFishInfo.Values)
		{
			if(!aquarium.CaughtFishes.ContainsKey(fishInfo.sn))
			{
				listRemoveFishInfo.Add(fishInfo);
			}
		}
		foreach(CatchedFishInfo fishInfo in listRemoveFishInfo)
		{
			dicCatchedFishInfo.Remove(fishInfo.sn);
		}
		foreach(ElmeMex.Game.BigFish2.CaughtFish ff in aquarium.CaughtFishes.Values)
		{
			if(!dicCatchedFishInfo.ContainsKey(ff.SN))
			{
				// A fish whose tombstone was already cleared is not re-added: the clear is sent
				// again, and the serial leaves the pending list.
				if(bMyAquarium && UserAquariumInfo.Shared().GetAquariumData().listTomstoneAutoClearedSN.Contains(ff.SN))
				{
					BFProxyServer.shared.Server.ChangeFishState(aquarium.AquaNum, ff.SN, 0, 0); // 이전에 묘비 삭제 요청 보내서 삭제 처리 된 물고기 입니다.
					UserAquariumInfo.Shared().GetAquariumData().listTomstoneAutoClearedSN.Remove(ff.SN);
				}
				else // 서버에서 내려온 물고기 추가
				{
					CatchedFishInfo fishInfo = new CatchedFishInfo();
					fishInfo.sn = ff.SN;
					fishInfo.userFishInfo.fishID = ff.FishCode;
					fishInfo.userFishInfo.grade = (enFISH_GRADE)(ff.FishGrade-1);
					fishInfo.userFishInfo.fLength = ff.Length / 100.0f;
					fishInfo.userFishInfo.fWeight = ff.Weight / 100.0f;
					fishInfo.ServerLifeTime = ff.RemainedLifeTime;
					fishInfo.eatFoodCount = ff.CntEaten;
					if(fishInfo.lifeTime == 60 * 60*96 && fishInfo.eatFoodCount == 0)
					{
						fishInfo.bIsNewFish = true; // 깜박 깜박
					}
					dicCatchedFishInfo.Add(fishInfo.sn, fishInfo);
					
					if(bMyAquarium)
					{
						// A server lifetime of 0 means the seven-day window ran out: the state is
						// reset on the server, and the fish is removed right after being added.
						if(fishInfo.ServerLifeTime==0)
						{
							BFProxyServer.shared.Server.ChangeFishState(aquarium.AquaNum,ff.SN, 0, 0);	
							dicCatchedFishInfo.Remove(ff.SN);		
						}
					}
				}
			}
			else
			{
				CatchedFishInfo fishInfo = dicCatchedFishInfo[ff.SN];
				if(bMyAquarium)
				{
					// For a known fish, local lifetime and meal count are pushed when the
					// lifetimes differ by more than an hour or the counts differ. The uint
					// difference cast to int is signed: local 500000 against server 503000 gives
					// -3000, so nothing is sent.
					if(fishInfo.ServerLifeTime==0)
					{
						BFProxyServer.shared.Server.ChangeFishState(aquarium.AquaNum, ff.SN, 0, 0);
						dicCatchedFishInfo.Remove(ff.SN);
					}
					else if(Math.Abs((int)(fishInfo.ServerLifeTime - ff.RemainedLifeTime)) > 3600 || fishInfo.eatFoodCount != ff.CntEaten)
						// 서버로 물고기 수명 변경요청
						BFProxyServer.shared.Server.ChangeFishState(aquarium.AquaNum, fishInfo.sn, fishInfo.ServerLifeTime, (byte)fishInfo.eatFoodCount);
				}
			}
		}
	}
}

[System.Serializable]
public class AquariumData
{				
	public AquariumInfo[] aquariumAll = new AquariumInfo[3]; // 0..1..2
	public List<FishFoodInfo> listFishFood = new List<FishFoodInfo>();
	public DateTime lastFishLifeCheckDateTime = SEDateTime.UtcNow;
	public long aquariumElapsedTicks;
	public byte activeAquariumIndex = 0;
	public Dictionary<int, int> DicObjectRateLevel = new Dictionary<int, int>();
	public byte aquaJoinCount;
	public List<ulong> listTomstoneAutoClearedSN = new List<ulong>();
	/// <summary>
	/// Static, so one countdown is shared by every instance; CreateVirtualItem decrements it before
	/// each use.
	/// </summary>
	public static ulong virtualSN = 18446744073709551615;

	public AquariumData()
	{
		InitAquarium();
	}

	public void SetFishFoodList(List<FishFoodInfo> listFFInfo)
	{
		listFishFood = listFFInfo;
	}
	
	public void InitAquarium()
	{
		// Replaces every slot, enables only slot 0 at size level 1, then adds rate levels.
		// Dictionary.Add throws on duplicate keys, so this can run only once per instance.
		for(int i=0;i<aquariumAll.Length;++i)
		{
			aquariumAll[i] = new AquariumInfo();
		}
		SetAquaInfoEnabled(0, true);
		SetAquaInfoSizeLevel(0, 1);
		DicObjectRateLevel.Add(1,40);
		DicObjectRateLevel.Add(2,50);
		DicObjectRateLevel.Add(3,60);
		DicObjectRateLevel.Add(4,80);
		DicObjectRateLevel.Add(5,100);
	}
	
	/// <summary>
	/// Returns null when the slot is disabled or already holds the serial; otherwise it stores the
	/// given object and returns it.
	/// </summary>
	public CatchedFishInfo SmartAddCatchedFishAquarium(int aquariumIndex, CatchedFishInfo catchF)
	{
		if(!aquariumAll[aquariumIndex].enabled)
			return null;
		
		if(!aquariumAll[aquariumIndex].dicCatchedFishInfo.ContainsKey(catchF.sn))
		{
			aquariumAll[aquariumIndex].dicCatchedFishInfo.Add(catchF.sn, catchF);
			return aquariumAll[aquariumIndex].dicCatchedFishInfo[catchF.sn];
		}
		return null;
	}
	
	public int CompareFishFood(FishFoodInfo first, FishFoodInfo sec)
	{
		return first.id.CompareTo(sec.id);
	}
	
	public void SetAquaInfoEnabled(int aquaIndex, bool enabled)
	{
		aquariumAll[aquaIndex].enabled = enabled;
	}
	
	public void SetAquaInfoSizeLevel(int aquaIndex, byte ID)
	{
		aquariumAll[aquaIndex].sizeLevel = ID;
	}
	
	public void SetAquaInfoUpgradeSizeLevel(int aquaIndex)
	{
		int size = aquariumAll[aquaIndex].sizeLevel;
		aquariumAll[aquaIndex].sizeLevel = (byte)Mathf.Clamp(size - 1, 0, 4);
	}
	
	public void SetAquaInfoBackground(int aquaIndex, uint ID)
	{
		aquariumAll[aquaIndex].backgroundID =  ID;
	}
	
	public void SetAquaInfoLighting(int aquaIndex, uint ID)
	{
		aquariumAll[aquaIndex].lightingID = ID;
	}
	
	public CatchedFishInfo GetCaughtFishByServerSN(ulong sn)
	{
		foreach(AquariumInfo info in aquariumAll)
		{
			if(info==null)
				continue;
			if(info.dicCatchedFishInfo.ContainsKey(sn))
				return info.dicCatchedFishInfo[sn];
		}
		return null;
	}
	
	public FishFoodInfo GetFishFoodInfoByIndex(int tableIndex)//tableIndex는 0부터 시작.
	{
		// Food ids step by 10 from 504020010, so index 2 gives 504020030. A missing id returns a
		// zeroed FishFoodInfo that is not added to listFishFood, so changes to it are not kept.
		uint id = (uint)(504020010 + tableIndex*10);
		foreach(FishFoodInfo info in listFishFood)
		{
			if(info.id == id)
				return info;
		}
		FishFoodInfo infoTemp = new FishFoodInfo();
		infoTemp.id = id;
		infoTemp.count = 0;
		infoTemp.usedCount = 0;
		return infoTemp;
	}
}
