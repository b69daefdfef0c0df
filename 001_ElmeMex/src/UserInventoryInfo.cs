/*
 * Keeps the player's item inventory, equipped items, owned characters, bought inventory tabs and
 * owned maps, as a Unity component reached through the static shared field. State lives in a grid
 * of slot objects indexed by tab and slot, plus an equip dictionary whose values point into that
 * grid, so moving or emptying a slot must keep both in step. Changes only mark the data dirty
 * through SaveToLocal, and FixedUpdate writes the encrypted file with Save; LoadFromLocal reads it
 * back through Load in the same field order. Server notifications reach ServerEventHandler and set
 * flags that FixedUpdate turns into LoadInvenFromServer. That method rebuilds the grid from the
 * server and then replays equip changes made locally while unsynced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UserInventoryInfo : BFPacketHandler
{
	/// <summary>
	/// Set by ServerEventHandler when a stage or inventory notification succeeds. FixedUpdate
	/// clears it and runs the reload once the waiting-response UI is hidden.
	/// </summary>
	bool NOTIFY_STAGE_UPDATED = false;
	bool NOTIFY_INVENTORY_UPDATED = false;

	/// <summary>
	/// Invoked from LoadInvenFromServer when the fourth tab turns from locked to unlocked. It is
	/// cleared whenever that tab's server entry is processed, so it acts as a one-shot listener.
	/// </summary>
	public delegateEvent deleInventoryTabMaxBuying = null;
	/// <summary>
	/// Per equip type, true when the equipped item matches the server. A false value makes
	/// InitInventoryInfo record the local choice so LoadInvenFromServer can send it back.
	/// </summary>
	Dictionary<enTABLE_EQUIP_SUB, bool>		dicEquipInvenItemSyncInfo = new Dictionary<enTABLE_EQUIP_SUB, bool>();
	/// <summary>
	/// Values are the same UserInvenItem objects stored in invenItemTabs, or null when nothing is
	/// equipped, so changing a slot object in place also changes what is equipped.
	/// </summary>
	Dictionary<enTABLE_EQUIP_SUB, UserInvenItem> dicEquipInvenItem = new Dictionary<enTABLE_EQUIP_SUB, UserInvenItem>();
	/// <summary>
	/// Indexed [tab, slot]. After InitInventoryInfo every cell holds an object and empty slots have
	/// id 0, which lets scans dereference cells without null checks.
	/// </summary>
	UserInvenItem[,] invenItemTabs = new UserInvenItem[(int)INVENTORY_TAB.COUNT, BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT];

	/// <summary>
	/// Persisted. It is true once the grid has been rebuilt from the server, and the LOGIN handler
	/// uses it to decide whether to reload.
	/// </summary>
	bool bLoadInvenFromServer = false;
	bool buyCharBrendan = false;
	bool buyCharJoe = false;
	bool buyCharAriel = false;

	bool buyCharBrendan_halloween = false;
	bool buyCharJoe_halloween = false;
	bool buyCharAriel_halloween = false;

	/// <summary>
	/// Saved from file version 103 on. For older files Load derives it from the Halloween ownership
	/// flags.
	/// </summary>
	public enANGLER			LastBuyedHalloweenAngler = enANGLER.NONE;

	/// <summary>
	/// Tab 1 is always owned. These flags add tabs 2 to 4, and GetCurrentTabCount counts them
	/// without checking their order.
	/// </summary>
	bool buyTab2 = false;
	bool buyTab3 = false;
	bool buyTab4 = false;

	bool activateEquipHumanFood = false;

	/// <summary>
	/// Local equip choices that InitInventoryInfo captures before a server reload wipes them. They
	/// are replayed as equip requests at the end of LoadInvenFromServer.
	/// </summary>
	List<LocalEquipInfoForSync> listEquipInfoForSync = new List<LocalEquipInfoForSync>();
	/// <summary>
	/// Food item codes gained while the owned tabs held no food. LoadInvenFromServer turns matching
	/// slots into pending equips and then clears the list.
	/// </summary>
	public List<uint> listLastGainFoodItem	= new List<uint>();
	/// <summary>
	/// Maps a map id to an owned flag. isHasMap inserts false for ids it has not seen, so the saved
	/// dictionary can also hold unowned entries.
	/// </summary>
	Dictionary<uint, bool>	dicLocalMaps = new Dictionary<uint, bool>();

	/// <summary>
	/// Flat index (tab * slots per tab + slot) of the first empty slot in the owned tabs, or -1
	/// when they are full. It is recomputed after anything that can free or add slots.
	/// </summary>
	int emptyMinIndex = -1;
	/// <summary>
	/// Passed to both Save and Load for the account id check, so changing it makes earlier files
	/// fail to load.
	/// </summary>
	int encryptSeed = 11719;

	/// <summary>
	/// Tab and slot of the last item the locked-tab purchase prompt was shown for, kept so the same
	/// item does not prompt twice. Saved from file version 104.
	/// </summary>
	int lockedTabInItem_LastTab = 0;
	int lockedTabInItem_LastSlot = 0;

	/// <summary>
	/// The pending move is stored in fields because both the server call and the MOVE_ITEM response
	/// run after the request is issued.
	/// </summary>
	byte request_moveItem_srcTab;
	byte request_moveItem_srcSlot;
	byte request_moveItem_destTab;
	byte request_moveItem_destSlot;

	public UserInventoryInfo() : base()
	{
	}

	/// <summary>
	/// Returns the live dictionary, so a caller that modifies it changes the equipped state
	/// directly.
	/// </summary>
	public Dictionary<enTABLE_EQUIP_SUB, UserInvenItem> GetEquipInvenItems()
	{
		return dicEquipInvenItem;
	}

	/// <summary>
	/// Returns null both for a key that is not present and for a type with nothing equipped.
	/// </summary>
	public UserInvenItem GetEquipInvenItem(enTABLE_EQUIP_SUB equipType)
	{
		if (dicEquipInvenItem.ContainsKey(equipType))
			return dicEquipInvenItem[equipType];
		return null;
	}

	public bool ActivateEquipHumanFood
	{
		get { return activateEquipHumanFood; }
		set { activateEquipHumanFood = value; }
	}


	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other components reach the single instance through
	/// it.
	/// </summary>
	public static UserInventoryInfo shared = null;
	
	/// <summary>
	/// InitInventoryInfo must run before LoadFromLocal. Load writes into the grid's existing slot
	/// objects and only restores equip types that are already keys. emptyMinIndex is computed after
	/// loading so it reflects the restored tabs and items.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		shared = this;
		
		InitInventoryInfo();
		LoadFromLocal();
		emptyMinIndex = GetInventoryEmptyMinIndex();

		listLastGainFoodItem.Clear();
	}
	
	public bool GetBuyBrendan()
	{
		return buyCharBrendan;
	}
	
	public bool GetBuyAriel()
	{
		return buyCharAriel;
	}
	
	public bool GetBuyJoe()
	{
		return buyCharJoe;
	}

	public bool GetBuyBrendan_Halloween()
	{
		return buyCharBrendan_halloween;
	}

	public bool GetBuyAriel_Halloween()
	{
		return buyCharAriel_halloween;
	}

	public bool GetBuyJoe_Halloween()
	{
		return buyCharJoe_halloween;
	}
	
	public bool GetBuyTab2()
	{
		return buyTab2;
	}
	
	public bool GetBuyTab3()
	{
		return buyTab3;
	}
	
	public bool GetBuyTab4()
	{
		return buyTab4;
	}
	
	public UserInvenItem[,] GetInvenInfoItemTabs()
	{
		return invenItemTabs;
	}
	
	/// <summary>
	/// Scans every tab, owned or not, and returns the first slot with that id and a positive count.
	/// An id found only in zero-count slots returns null.
	/// </summary>
	public UserInvenItem GetInvenInfoItemByID(uint ID)
	{
		UserInvenItem userInvenItem;

		for(int tab=0;tab<(int)INVENTORY_TAB.COUNT;tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				userInvenItem = invenItemTabs[tab, slot];

				if(userInvenItem.id == ID && userInvenItem.Count > 0)
					return userInvenItem;
			}
		}
		
		return null;
	}
	
	public UserInvenItem GetInvenInfoItem(int tab, int slot)
	{
		return invenItemTabs[tab, slot];
	}

	/// <summary>
	/// Total number of cells across all tabs, locked ones included.
	/// </summary>
	public int GetInvenInfoItemCount()
	{
		return invenItemTabs.GetLength(0) * invenItemTabs.GetLength(1);
	}

	/// <summary>
	/// Turns a flat index back into tab and slot. With N slots per tab, index N + 3 maps to tab 1,
	/// slot 3. No range check is made, so the index must be below GetInvenInfoItemCount.
	/// </summary>
	public UserInvenItem GetInvenInfoItem(int index)
	{
		int tab = index / BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;
		int slot = index % BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;
		return invenItemTabs[tab, slot];
	}

	public void SaveEquipHumanFood(int tab, int slot)
	{
		SetEquipedInventoryItem(enTABLE_EQUIP_SUB.FOOD_USER, invenItemTabs[tab, slot]);
		SaveToLocal();
	}

	/// <summary>
	/// Shows the buy-tab prompt when an item sits in a tab the player does not own. The scan runs
	/// backwards from the last tab and slot, so the first occupied cell it finds is the highest
	/// one. If that cell is the one already prompted for, nothing is shown again. Once the scan
	/// reaches owned tabs, no later cell can qualify.
	/// </summary>
	public void CheckLockedTabInItemState()
	{
		int currentTabCount = GetCurrentTabCount();

		// Four is the most GetCurrentTabCount can return, so every tab is owned.
		if(currentTabCount == 4)
			return;

		for(int tab=(int)INVENTORY_TAB.COUNT-1;tab>=1;tab--)
		{
			for(int slot=(BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT - 1);slot>=0;slot--)
			{
				if(invenItemTabs[tab,slot].GetID() <= 0)
					continue;

				if(tab == lockedTabInItem_LastTab && slot == lockedTabInItem_LastSlot)
					return;

				// Example: with two tabs owned, an item at tab 3 passes (1 < 3) and triggers the
				// prompt, while an item at tab 1 does not.
				if((currentTabCount - 1) < tab)
				{
					lockedTabInItem_LastTab = tab;
					lockedTabInItem_LastSlot = slot;
					GUIGlobalDialog.Create_YesNo(BuyTabProcess).Show(401070050);
					SaveToLocal();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Yes-handler of the locked-tab dialog. With too few coins it offers the coin shop; otherwise
	/// it sends a buy request whose result arrives in BuyGoods_Tab. It returns true in both cases.
	/// </summary>
	bool BuyTabProcess()
	{
		int currentTabCoinValue = BF2Table.shared.GetElement(BF2Global.BUY_TAB_ITEM_CODE).ItemInfo.BuyPrice;
		if(currentTabCoinValue > UserProfileInfo.shared.GetCoin())
		{
			GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK_BuyTab).Show(404070040);
		}
		else
		{
			PacketHandler_BuyGoods.BuyGoods(239, 0, BuyGoods_Tab);
		}
		
		return true;
	}	

	bool OnOpenCoinShopOK_BuyTab()
	{
		if(MainShopCategoryUI.shared != null)
			MainShopCategoryUI.shared.CategoryIndex = SHOP_TAB_INDEX.BANK;

		return true;
	}

	/// <summary>
	/// On success it plays the purchase sound, shows the confirmation with the item's name and
	/// records the coins spent. Any other result shows a generic failure dialog.
	/// </summary>
	void BuyGoods_Tab(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
	{
		if(nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS)
		{
			BF2Sound.PlayBuyItem();

			BF2TableElement tableElement = BF2Table.shared.GetElement(BF2Global.BUY_TAB_ITEM_CODE);
			GUIGlobalDialog.Create_Confirm().Show(405060020, BF2Table.shared.GetElement_STRING(405060020).AppendFormat(0, tableElement.ItemInfo.EleStrName.GetString()));

			
			BF2TableElementEquip tableElementEquip = BF2Table.shared.GetElement_EQUIP(BF2Global.BUY_TAB_ITEM_CODE);
			
			if(tableElementEquip != null && tableElementEquip.ItemInfo != null)
			{
				// Spending is recorded only when the equip table has a row with item info for the
				// tab item.
				UserUseCoinDataInfo.shared.SetUseCoinResult(tableElementEquip.ItemInfo.BuyPrice);
				UserUseCoinDataInfo.shared.SaveToLocal();
			}
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290);
		}
	}

	/// <summary>
	/// True when no slot in the owned tabs holds an item whose equip table row is of the food type.
	/// Empty slots have no row and are skipped by the null check.
	/// </summary>
	bool IsInventoryEmptyFoodUser()
	{
		for(int tab=0;tab<GetCurrentTabCount();tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				BF2TableElementEquip foodTable = BF2Table.shared.GetElement_EQUIP(invenItemTabs[tab, slot].GetID());

				if(foodTable != null && foodTable.GetEquipSub() == enTABLE_EQUIP_SUB.FOOD_USER)
					return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Acts only when the owned tabs hold no food. It then replaces listLastGainFoodItem with the
	/// food codes among the gained goods, so the next LoadInvenFromServer can auto-equip them.
	/// Otherwise the list is left unchanged.
	/// </summary>
	public void CheckInventoryLastGainItemFoodUser(List<BF2GoodsInfo> goodsInfos)
	{
		if(IsInventoryEmptyFoodUser())
		{
			listLastGainFoodItem.Clear();

			foreach(BF2GoodsInfo info in goodsInfos)
			{
				BF2TableElementEquip foodTable = BF2Table.shared.GetElement_EQUIP(info.ItemCode);
				if(foodTable != null && foodTable.GetEquipSub() == enTABLE_EQUIP_SUB.FOOD_USER)
					listLastGainFoodItem.Add(info.ItemCode);
			}
		}
	}

	/// <summary>
	/// Single-item form of the overload above, with the same empty-food condition.
	/// </summary>
	public void CheckInventoryLastGainItemFoodUser(uint itemCode)
	{
		if(IsInventoryEmptyFoodUser())
		{
			listLastGainFoodItem.Clear();
			
			BF2TableElementEquip foodTable = BF2Table.shared.GetElement_EQUIP(itemCode);
			
			if(foodTable != null && foodTable.GetEquipSub() == enTABLE_EQUIP_SUB.FOOD_USER)
				listLastGainFoodItem.Add(itemCode);
		}
	}

	/// <summary>
	/// Coupons are recognised by integer division: an id whose quotient by COUPON_BUY_TABLE_ID_ZERO
	/// equals COUPON_BUY_TABLE_ID_NUMBER. With bOnlyHaveCheck the first coupon found is returned at
	/// once. Otherwise the coupon with the largest id in the owned tabs wins, or null when there is
	/// none.
	/// </summary>
	public UserInvenItem GetCouponHighPersentInvenItem(bool bOnlyHaveCheck)
	{
		UserInvenItem highPersentCouponItem = null;
		
		int currentTabCount = GetCurrentTabCount();
		
		for(int tab = 0; tab < currentTabCount; tab++)
		{
			for(int slot = 0; slot < BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT; slot++)
			{
				if(invenItemTabs[tab, slot].id / BF2Global.COUPON_BUY_TABLE_ID_ZERO == BF2Global.COUPON_BUY_TABLE_ID_NUMBER)
				{
					if(highPersentCouponItem == null)
					{
						highPersentCouponItem = invenItemTabs[tab, slot];

						if(bOnlyHaveCheck)
						{
							return highPersentCouponItem;
						}
					}
					else
					{
						if(highPersentCouponItem.GetID() < invenItemTabs[tab, slot].GetID())
							highPersentCouponItem = invenItemTabs[tab, slot];
					}
				}
			}
		}

		return highPersentCouponItem;
	}

	/// <summary>
	/// Lists each distinct coupon id once, in scan order, using the same id-prefix test.
	/// </summary>
	public List<uint> GetHaveCouponList()
	{
		List<uint> listHaveCoupons = new List<uint>();
		
		int currentTabCount = GetCurrentTabCount();
		
		for(int tab = 0; tab < currentTabCount; tab++)
		{
			for(int slot = 0; slot < BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT; slot++)
			{
				if(invenItemTabs[tab, slot].id / BF2Global.COUPON_BUY_TABLE_ID_ZERO == BF2Global.COUPON_BUY_TABLE_ID_NUMBER)
				{
					if(listHaveCoupons.Contains(invenItemTabs[tab,slot].id) == false)
						listHaveCoupons.Add(invenItemTabs[tab,slot].id);
				}
			}
		}
		
		return listHaveCoupons;
	}

	/// <summary>
	/// Counts empty slots across all tabs, locked ones included, so the inventory is full only when
	/// every cell holds an item.
	/// </summary>
	public bool IsInvenFull()
	{
		return GetEmptySlotCount(true) == 0;
	}

	/// <summary>
	/// A slot counts as empty when its id is 0 or below. tabAll widens the scan from the owned tabs
	/// to every tab.
	/// </summary>
	public int GetEmptySlotCount(bool tabAll)
	{
		int emptyCount = 0;

		int currentTabCount = GetCurrentTabCount();

		if(tabAll)
			currentTabCount = (int)INVENTORY_TAB.COUNT;

		for(int tab=0;tab<currentTabCount;tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				if(invenItemTabs[tab, slot].id <= 0)
					emptyCount += 1;
			}
		}

		return emptyCount;
	}

	/// <summary>
	/// A move onto the same slot is ignored. Otherwise the positions are stored for
	/// requestSend_MoveItem, which is handed to RequestIfLogin. The local grid changes only later,
	/// in the MOVE_ITEM handler.
	/// </summary>
	public void SwapInvenItem(int srcTab, int srcSlot, int destTab, int destSlot)
	{
		if(srcTab == destTab && srcSlot == destSlot)
			return;

		request_moveItem_srcTab = (byte)srcTab;
		request_moveItem_srcSlot = (byte)srcSlot;
		request_moveItem_destTab = (byte)destTab;
		request_moveItem_destSlot = (byte)destSlot;

		RequestIfLogin(requestSend_MoveItem);
	}

	public void SetEquipedInventoryItem(enTABLE_EQUIP_SUB equipType, UserInvenItem invenItem)
	{
		SetEquipedInventoryItem(equipType, invenItem, false);
	}

	/// <summary>
	/// Stores the slot object by reference and marks the type unsynced, so the next
	/// InitInventoryInfo captures the choice.
	/// </summary>
	public void SetEquipedInventoryItem(enTABLE_EQUIP_SUB equipType, UserInvenItem invenItem, bool bFromServer)
	{
		dicEquipInvenItem[equipType] = invenItem;
		dicEquipInvenItemSyncInfo[equipType] = false;
		SaveToLocal();
	}

	public void SetUnEquipedInventoryItem(enTABLE_EQUIP_SUB equipType)
	{
		SetUnEquipedInventoryItem(equipType, false);
	}

	/// <summary>
	/// Does nothing when the type holds no item. A key missing from the dictionary would throw, so
	/// this relies on InitInventoryInfo having added every equip type.
	/// </summary>
	public void SetUnEquipedInventoryItem(enTABLE_EQUIP_SUB equipType, bool bFromServer)
	{
		if(dicEquipInvenItem[equipType] == null)
			return;
		
		dicEquipInvenItemSyncInfo[equipType] = false;
		dicEquipInvenItem[equipType] = null;
		SaveToLocal();
	}
	
	/// <summary>
	/// Toggles the food equip for a clicked slot: the object already equipped is unequipped, and
	/// any other object is equipped. Non-food items and the default food item return false with no
	/// change. Reference equality is used, so two slots with the same id count as different items.
	/// </summary>
	public bool SetActiveInventoryItem(InventoryItemSlot itemSlot)
	{
		BF2TableElementEquip etm = BF2Table.shared.GetElement_EQUIP(itemSlot.GetID());
		
		if(etm == null)
			return false;
		
		enTABLE_EQUIP_SUB equipType = etm.GetEquipSub();

		if(equipType != enTABLE_EQUIP_SUB.FOOD_USER || itemSlot.GetID() == BF2Global.ITEM_TABLE_ID_DEFAULT_FOOD_USER)
			return false;

		if(object.ReferenceEquals(dicEquipInvenItem[equipType], itemSlot.invenItem))
		{
			SetUnEquipedInventoryItem(equipType);
		}
		else
		{
			SetEquipedInventoryItem(equipType, itemSlot.invenItem);
		}
		
		return true;
	}
	
	/// <summary>
	/// When nothing of the type is equipped, it falls back to the apply-item id held in
	/// UserStagePlayingData for seven types. That id is wrapped in a new UserInvenItem with count 0
	/// that is not part of the grid. A zero id, or any other type, gives null.
	/// </summary>
	public UserInvenItem GetActiveEquipItemInfo(enTABLE_EQUIP_SUB enInfo)
	{
		if(!dicEquipInvenItem.ContainsKey(enInfo))
			return null;

		if(dicEquipInvenItem[enInfo] == null)
		{
			uint data = 0;
			if(enInfo == enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE)
			{
				data = UserStagePlayingData.shared.applyItem_FishingGut;
			}
			else if(enInfo == enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE)
			{
				data = UserStagePlayingData.shared.applyItem_FishingRod;
			}
			else if(enInfo == enTABLE_EQUIP_SUB.EQUIP_REEL)
			{
				data = UserStagePlayingData.shared.applyItem_Reel;
			}
			else if(enInfo == enTABLE_EQUIP_SUB.CHARM_WOOD)
			{
				data = UserStagePlayingData.shared.applyItem_Charm;
			}
			else if(enInfo == enTABLE_EQUIP_SUB.EQUIP_FLOAT)
			{
				data = UserStagePlayingData.shared.applyItem_Float;
			}
			else if(enInfo == enTABLE_EQUIP_SUB.EQUIP_GLOVES)
			{
				data = UserStagePlayingData.shared.applyItem_Gloves;
			}
			else if(enInfo == enTABLE_EQUIP_SUB.EQUIP_SHOES)
			{
				data = UserStagePlayingData.shared.applyItem_Shoes;
			}

			if(data != 0)
				return new UserInvenItem(data, 0);

			return null;			
		}

		return dicEquipInvenItem[enInfo];
	}

	/// <summary>
	/// Equips a newly built item with a fixed code. Only its realTab and realSlot place it at tab
	/// 0, slot 0; the grid itself is not changed.
	/// </summary>
	public UserInvenItem GetTestItemGloves()
	{
		UserInvenItem item = new UserInvenItem(503070010, 1);

		item.realTab = 0;
		item.realSlot = 0;

		SetEquipedInventoryItem(enTABLE_EQUIP_SUB.EQUIP_GLOVES, item);

		return dicEquipInvenItem[enTABLE_EQUIP_SUB.EQUIP_GLOVES];
	}

	/// <summary>
	/// Same as GetTestItemGloves, for shoes, with realSlot set to 1.
	/// </summary>
	public UserInvenItem GetTestItemShoes()
	{
		UserInvenItem item = new UserInvenItem(503080010, 1);

		item.realTab = 0;
		item.realSlot = 1;
		
		SetEquipedInventoryItem(enTABLE_EQUIP_SUB.EQUIP_SHOES, item);
		
		return dicEquipInvenItem[enTABLE_EQUIP_SUB.EQUIP_SHOES];
	}
	
	/// <summary>
	/// Returns the equip table row of the equipped item. The result is null when the type is
	/// unknown, nothing is equipped or the item has no row.
	/// </summary>
	public BF2TableElementEquip GetActiveEquipItemID(enTABLE_EQUIP_SUB equipType)
	{
		if(!dicEquipInvenItem.ContainsKey(equipType))
			return null;
		
		if(dicEquipInvenItem[equipType] == null)
			return null;
		
		return BF2Table.shared.GetElement_EQUIP(dicEquipInvenItem[equipType].GetID());
	}
	
	/// <summary>
	/// Copies the tab's slot references into a new array, so the items themselves stay shared with
	/// the grid. Tab values out of range return null.
	/// </summary>
	public UserInvenItem[] GetTabInvenInfo(INVENTORY_TAB enInfo)
	{
		int tabIndex = (int)enInfo;
		
		if(tabIndex < 0 || tabIndex >= (int)INVENTORY_TAB.COUNT)
			return null;
		
		UserInvenItem[] items = new UserInvenItem[BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT];
		for(int i=0;i<items.Length;i++)
			items[i] = invenItemTabs[tabIndex, i];
		
		return items;
	}
	
	/// <summary>
	/// Resets the inventory to empty. Before wiping, it records each equip type not marked synced
	/// into listEquipInfoForSync, using id 0 for an unequipped type, so a later server reload can
	/// reapply local choices. It then recreates every equip key as null and unsynced, fills every
	/// cell with a fresh empty item, and clears the maps and tab flags. Character flags are left
	/// untouched.
	/// </summary>
	void InitInventoryInfo()
	{
		Debug.Log ("UserInventoryInfo - InitInventoryInfo");

		listEquipInfoForSync.Clear();

		foreach (KeyValuePair<enTABLE_EQUIP_SUB, UserInvenItem> item in dicEquipInvenItem)
		{
			if(dicEquipInvenItemSyncInfo[item.Key] == true)
				continue;

			LocalEquipInfoForSync localEquipInfo = new LocalEquipInfoForSync();
			
			if(item.Value == null)
			{
				localEquipInfo.nEquipSubType = item.Key;
				localEquipInfo.id = 0;
			}
			else
			{
				localEquipInfo.nEquipSubType = item.Key;
				localEquipInfo.id = item.Value.id;
				localEquipInfo.tab = item.Value.realTab;
				localEquipInfo.slot = item.Value.realSlot;
			}

			listEquipInfoForSync.Add(localEquipInfo);
		}

		dicEquipInvenItem.Clear();
		dicEquipInvenItemSyncInfo.Clear();
		
		// Adding every enum value keeps the dictionary indexers elsewhere from throwing on a
		// missing key.
		foreach (enTABLE_EQUIP_SUB equipType in Enum.GetValues(typeof(enTABLE_EQUIP_SUB)))
		{
			dicEquipInvenItemSyncInfo.Add(equipType, false);
			dicEquipInvenItem.Add(equipType, null);
		}
		
		for(int tab=0;tab<(int)INVENTORY_TAB.COUNT;tab++)
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				invenItemTabs[tab,slot] = new UserInvenItem(0);

		dicLocalMaps.Clear();

		buyTab2 = false;
		buyTab3 = false;
		buyTab4 = false;
	}

	public void SetInventoryEmptySlotMinimumIndex()
	{
		emptyMinIndex = GetInventoryEmptyMinIndex();
	}

	/// <summary>
	/// Example: with 20 slots per tab, a full tab 0 and an empty tab 1, slot 4 give 1 * 20 + 4 =
	/// 24. Locked tabs are not searched.
	/// </summary>
	int GetInventoryEmptyMinIndex()
	{
		int currentTabCount = GetCurrentTabCount();
		
		for(int tab=0;tab<currentTabCount;tab++)
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				if(invenItemTabs[tab, slot].id <= 0)
					return (tab * BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT) + slot;

		return -1;
	}

	/// <summary>
	/// One tab is always owned and each bought flag adds one, so the result is 1 to 4.
	/// </summary>
	public int GetCurrentTabCount()
	{
		int currentTabCount = 1;
		
		if(buyTab2)
			currentTabCount++;
		
		if(buyTab3)
			currentTabCount++;
		
		if(buyTab4)
			currentTabCount++;

		return currentTabCount;
	}

	/// <summary>
	/// True when count cannot fit in the owned tabs. With N slots per tab and tab 2 not bought, a
	/// count of N + 1 already overflows. With every tab bought, the limit is 4N.
	/// </summary>
	public bool IsOverItemCheck(int count)
	{
        	if(!buyTab2 && count > 1 * BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT)
        		return true;
        	if(!buyTab3 && count > 2 * BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT)
        		return true;
        	if(!buyTab4 && count > 3 * BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT)
        		return true;
        	if(count > 4 * BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT)
        		return true;	

		return false;
	}	

	/// <summary>
	/// Sends the move with the source slot's full count cast to byte, so the whole stack moves. A
	/// waiting-response entry is pushed first. When not connected it shows the failure dialog
	/// instead. Returns the connection state.
	/// </summary>
	bool requestSend_MoveItem(bool bConnect)
	{
		if(bConnect)
		{
			GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.MOVE_ITEM);
			BFProxyServer.shared.Server.Me.MoveItem(request_moveItem_srcTab, request_moveItem_srcSlot, (byte)invenItemTabs[request_moveItem_srcTab, request_moveItem_srcSlot].Count, request_moveItem_destTab, request_moveItem_destSlot);
		}
		else
		{
			GUIGlobalDialog.Create_Confirm().Show(401060290);
		}

		return bConnect;
	}

	/// <summary>
	/// Callback of SyncToServer. The stored move is sent only after the pending use counts were
	/// flushed successfully.
	/// </summary>
	void PrepareMoveItem(bool bPrepare)
	{
		if(bPrepare)
			RequestIfLogin(requestSend_MoveItem);
	}
	
	/// <summary>
	/// Records the move and flushes pending use counts through SyncToServer, so the server sees
	/// current quantities before PrepareMoveItem sends the move. It always returns true, before the
	/// move has happened.
	/// </summary>
	public bool GatheringInventoryItemProcess(int srcTab, int srcSlot, int destTab, int destSlot)
	{
		request_moveItem_srcTab = (byte)srcTab;
		request_moveItem_srcSlot = (byte)srcSlot;
		request_moveItem_destTab = (byte)destTab;
		request_moveItem_destSlot = (byte)destSlot;

		SyncToServer(PrepareMoveItem);

		return true;
	}
	
	/// <summary>
	/// Marks a character as owned according to its enum value and schedules a save. Any other enum
	/// value only schedules the save.
	/// </summary>
	public void AddCharacter(enANGLER angler)
	{
		if(angler == enANGLER.ARIEL)
		{
			buyCharAriel = true;
		}
		else if(angler == enANGLER.JOE)
		{
			buyCharJoe = true;
		}
		else if(angler == enANGLER.BRANDEN)
		{
			buyCharBrendan = true;
		}
		else if(angler == enANGLER.ARIEL_HALLOWEEN)
		{
			buyCharAriel_halloween = true;
		}
		else if(angler == enANGLER.JOE_HALLOWEEN)
		{
			buyCharJoe_halloween = true;
		}
		else if(angler == enANGLER.BRANDEN_HALLOWEEN)
		{
			buyCharBrendan_halloween = true;
		}	
		
		SaveToLocal();
	}
	
	/// <summary>
	/// Local purchase. A character already owned returns true; a missing table row or too few coins
	/// returns false. Otherwise ownership is set before the coins are deducted. buyCheck is indexed
	/// by the enum's numeric value.
	/// </summary>
	public bool BuyCharacter(enANGLER angler)
	{
		bool[] buyCheck = {	buyCharJoe, 
							buyCharBrendan, 
							buyCharAriel,

							buyCharJoe_halloween, 
							buyCharBrendan_halloween, 
							buyCharAriel_halloween 
		};

		if(buyCheck[(int)angler] == true)
			return true;

		// Has Enough Coin
		BF2TableElementEquip itemTable = GetTableEquipCharacter(angler);
		if(itemTable == null || itemTable.ItemInfo == null)
		{
			Debug.Log("Character Table ID is Not Found...");
			return false;
		}
		
		if(UserProfileInfo.shared.GetCoin() < itemTable.ItemInfo.BuyPrice)
		{
			return false;
		}
		
		AddCharacter(angler);
		UserProfileInfo.shared.UseCoin(itemTable.ItemInfo.BuyPrice);
		return true;
	}
	
	public BF2TableElementEquip GetTableEquipCharacter(enANGLER angler)
	{
		// Indexed by enANGLER: Joe, Brendan, Ariel, then the Halloween Joe, Ariel, Brendan.
		uint[] itemID =	{ 		UserInventoryItemID.CHAR_JOE, 
								UserInventoryItemID.CHAR_BRENDAN, 
								UserInventoryItemID.CHAR_ARIEL,
								UserInventoryItemID.CHAR_JOE_HALLOWEEN, 
								UserInventoryItemID.CHAR_ARIEL_HALLOWEEN, 
								UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN,	};
	
		//Table get
		return BF2Table.shared.GetElement_EQUIP(itemID[(int)angler]);
	}
	
	/// <summary>
	/// A map already owned returns true at once, and isHasMap inserts a false entry for an unseen
	/// id. Unknown stages or too few coins return false. Otherwise the map is marked owned, the
	/// coins are deducted and a save is scheduled.
	/// </summary>
	public bool BuyMap(uint id)
	{
		if(isHasMap(id))
			return true;

		//Check Has Enough Coin!
		BF2TableElementStage stageTable = BF2Table.shared.GetElement_STAGE(id);
		if(stageTable == null || stageTable.ItemInfo == null)
		{
			Debug.Log ("map table ID is not found");
			return false;
		}
		
		if(UserProfileInfo.shared.GetCoin() < stageTable.ItemInfo.BuyPrice)
			return false;

		dicLocalMaps[id] = true;
		UserProfileInfo.shared.UseCoin(stageTable.ItemInfo.BuyPrice);
		
		//Save LocalData
		SaveToLocal();
		
		return true;
	}
	
	/// <summary>
	/// The next tab's index equals the current tab count: with two tabs owned, AddTab(2) unlocks
	/// tab 3. It returns INVEN_FULL when every tab is owned, ERROR without a table row and NOT_COIN
	/// when coins fall short.
	/// </summary>
	public BUY_ITEM_RESULT BuyTab()
	{
		int buyTabIndex = GetCurrentTabCount();
		
		//Every Tab Buyed
		if(buyTabIndex >= (int)INVENTORY_TAB.COUNT)
		{
			return BUY_ITEM_RESULT.INVEN_FULL;
		}
		
		BF2TableElementEquip itemTable = BF2Table.shared.GetElement_EQUIP(BF2Global.BUY_TAB_ITEM_CODE);
		if(itemTable == null || itemTable.ItemInfo == null)
		{
			return BUY_ITEM_RESULT.ERROR;
		}
		
		//Has Enough Coin
		if(UserProfileInfo.shared.GetCoin() < itemTable.ItemInfo.BuyPrice)
		{
			return BUY_ITEM_RESULT.NOT_COIN;
		}
		
		AddTab(buyTabIndex);
		UserProfileInfo.shared.UseCoin(itemTable.ItemInfo.BuyPrice);
		SaveToLocal();
		
		return BUY_ITEM_RESULT.SUCCESS;
	}
	
	/// <summary>
	/// Index 1 to 3 sets the matching tab flag; other values change nothing. The new tab adds empty
	/// slots, so emptyMinIndex is recomputed.
	/// </summary>
	public void AddTab(int tabIndex)
	{
		if(tabIndex == 1)
			buyTab2 = true;
		else if(tabIndex == 2)
			buyTab3 = true;
		else if(tabIndex == 3)
			buyTab4 = true;

		emptyMinIndex = GetInventoryEmptyMinIndex();
	}
	
	/// <summary>
	/// Matches an item id against the six character ids; only the owned ones return true.
	/// </summary>
	public bool isHasCharacter(uint id)
	{
		if(id == UserInventoryItemID.CHAR_JOE && buyCharJoe == true)
			return true;
		if(id == UserInventoryItemID.CHAR_ARIEL && buyCharAriel == true)
			return true;
		if(id == UserInventoryItemID.CHAR_BRENDAN && buyCharBrendan == true)
			return true;

		if(id == UserInventoryItemID.CHAR_JOE_HALLOWEEN && buyCharJoe_halloween == true)
			return true;
		if(id == UserInventoryItemID.CHAR_ARIEL_HALLOWEEN && buyCharAriel_halloween == true)
			return true;
		if(id == UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN && buyCharBrendan_halloween == true)
			return true;
		
		return false;
	}

	/// <summary>
	/// An item belongs to a group when its id divided by 10000 (integer division) equals the
	/// group's enum value, so an id of 1234567 falls in group 123. The break adds each slot at most
	/// once. Only owned tabs are scanned.
	/// </summary>
	public List<UserInvenItem> GetHasItemGroupList(params enTABLE_EQUIP_SUB[] equipGroups)
	{
		List<UserInvenItem> listUserInvenItem = new List<UserInvenItem>();
		
		for(int tab=0;tab<(int)GetCurrentTabCount();tab++)
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				for(int i=0;i<equipGroups.Length;i++)
					if((uint)equipGroups[i] == invenItemTabs[tab,slot].id / 10000)
					{
						listUserInvenItem.Add(invenItemTabs[tab, slot]);
						break;
					}
		
		return listUserInvenItem;
	}

	/// <summary>
	/// Unlike isHasMapCheck, an unknown id is inserted as not owned, so it is saved later with the
	/// map list.
	/// </summary>
	public bool isHasMap(uint id)
	{
		if(dicLocalMaps.ContainsKey(id))
			return dicLocalMaps[id];

		dicLocalMaps.Add(id, false);
		return false;
	}

	/// <summary>
	/// Only owned tabs are searched, and the slot must have a positive count.
	/// </summary>
	public bool isHasItem(uint id)
	{
		int currentTabCount = GetCurrentTabCount();
		for(int tab=0;tab<currentTabCount;tab++)
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				if(id == invenItemTabs[tab, slot].id && invenItemTabs[tab, slot].Count > 0)
					return true;
		
		return false;
	}

	public bool isHasItem(uint id, out UserInvenItem invenItem)
	{
		int currentTabCount = GetCurrentTabCount();

		for(int tab=0;tab<currentTabCount;tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				if(id == invenItemTabs[tab,slot].id && invenItemTabs[tab,slot].Count > 0)
				{
					invenItem = invenItemTabs[tab,slot];
					return true;
				}
			}
		}
		
		invenItem = null;
		return false;
	}

	/// <summary>
	/// Sums the counts of every matching stack in the owned tabs; stacks of 3 and 5 give 8.
	/// </summary>
	public int HasItemCount(uint id)
	{
		int hasCount = 0;
		
		for(int tab=0;tab<GetCurrentTabCount();tab++)
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				if(id == invenItemTabs[tab, slot].id && invenItemTabs[tab, slot].Count > 0)
					hasCount += invenItemTabs[tab, slot].Count;
		
		return hasCount;
	}

	public bool isHasMapCheck(uint id)
	{
		if(dicLocalMaps.ContainsKey(id))
			return dicLocalMaps[id];

		return false;
	}
	
	/// <summary>
	/// Sums the counts of matching slots like HasItemCount, but without its positive-count filter.
	/// </summary>
	public int GetItemTotalCount(uint id)
	{
		UserInvenItem invenItem = new UserInvenItem(0);
		int itemTotalCount = 0;
		
		for(int tab=0;tab<GetCurrentTabCount();tab++)
		{
			for(int slot = 0; slot < BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT; slot++)
			{
				if(id == invenItemTabs[tab, slot].id)
					itemTotalCount += invenItemTabs[tab, slot].Count;
			}
		}
		
		return itemTotalCount;
	}
	
	/// <summary>
	/// Checks whether count more of the id can stack onto existing slots. The overflow from a full
	/// stack carries to the next matching slot. With a limit of 10, slots of 8 and 6 and a count of
	/// 5 leave 3 after the first slot, which the second absorbs, so the result is true. It returns
	/// false when no matching stack absorbs the rest; empty slots are not considered.
	/// </summary>
	public bool AddHasItemCheck(uint id, int count)
	{
		for(int tab=0;tab<GetCurrentTabCount();tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				if(id == invenItemTabs[tab, slot].id)
				{
					if(invenItemTabs[tab, slot].Count + count > BF2Global.INVENTORY_ONE_ITEM_MAX_COUNT)
					{
						count = (invenItemTabs[tab, slot].Count + count) - BF2Global.INVENTORY_ONE_ITEM_MAX_COUNT;
					}
					else
					{
						return true;
					}
				}
 			}
		}

		return false;
	}
	
	// if return 0, need to delete item		-->
	// if return < 0, there is no item			-->
	int UseItemCount(UserInvenItem invenItem, enTABLE_EQUIP_SUB tableEquipSubType)
	{
		bool ForServer = true;
		
		// UseCount is asked to record the use for the server. A true result returns the count
		// left.
		if(invenItem.UseCount(ForServer) == true)
			return invenItem.Count;
		
		return -1;
	}

	/// <summary>
	/// When the food equip slot holds an object whose id has dropped to 0 or below, it equips the
	/// food with the lowest UIID instead. The containment check runs first because
	/// EqualTableEquipSubItem_Equip_MinimumID falls back to tab 0, slot 0 when nothing matches.
	/// </summary>
	public void CheckEquipHumanFoodAuto()
	{
		if(dicEquipInvenItem[enTABLE_EQUIP_SUB.FOOD_USER] != null && dicEquipInvenItem[enTABLE_EQUIP_SUB.FOOD_USER].GetID() <= 0)
		{
			if(isContainEqualTableEquipSubItem(enTABLE_EQUIP_SUB.FOOD_USER))
				EqualTableEquipSubItem_Equip_MinimumID(enTABLE_EQUIP_SUB.FOOD_USER);
		}
	}

	/// <summary>
	/// True when any owned slot's table row has this equip type.
	/// </summary>
	public bool isContainEqualTableEquipSubItem(enTABLE_EQUIP_SUB equipType)
	{
		BF2TableElementEquip tempTable = null;
		int currentTabCount = GetCurrentTabCount();
		for(int tab=0;tab<currentTabCount;tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				tempTable = BF2Table.shared.GetElement_EQUIP(invenItemTabs[tab, slot].id);
				
				if(tempTable == null)
					continue;
				
				if(equipType == tempTable.GetEquipSub())
				{
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Equips the first matching item in scan order and refreshes the inventory UI if it is open.
	/// </summary>
	public void EqualTableEquipSubItem_Equip(enTABLE_EQUIP_SUB equipType)
	{
		BF2TableElementEquip tempTable = null;
		int currentTabCount = GetCurrentTabCount();
		for(int tab=0;tab<currentTabCount;tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				tempTable = BF2Table.shared.GetElement_EQUIP(invenItemTabs[tab, slot].id);
				
				if(tempTable == null)
					continue;
				
				if(equipType == tempTable.GetEquipSub())
				{
					SetEquipedInventoryItem(equipType, invenItemTabs[tab, slot]);

					if(GUIInventory_Tabs.shared != null)
						GUIInventory_Tabs.shared.RefreshEquipInventoryItemImage(dicEquipInvenItem[equipType]);

					return;
				}
			}
		}
	}

	/// <summary>
	/// Picks the matching item with the smallest UIID. The comparison is strict, so a tie keeps the
	/// earliest slot.
	/// </summary>
	public void EqualTableEquipSubItem_Equip_MinimumID(enTABLE_EQUIP_SUB equipType)
	{
		BF2TableElementEquip tempTable = null;
		int currentTabCount = GetCurrentTabCount();

		uint minimumItemCode = uint.MaxValue;
		int minimumTab = 0;
		int minimumSlot = 0;

		for(int tab=0;tab<currentTabCount;tab++)
		{
			for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
			{
				tempTable = BF2Table.shared.GetElement_EQUIP(invenItemTabs[tab, slot].id);
				
				if(tempTable == null)
					continue;
				
				if(equipType == tempTable.GetEquipSub() && tempTable.UIID < minimumItemCode)
				{
					minimumItemCode = tempTable.UIID;
					minimumTab = tab;
					minimumSlot = slot;
				}
			}
		}

		SetEquipedInventoryItem(equipType, invenItemTabs[minimumTab, minimumSlot]);
		
		if(GUIInventory_Tabs.shared != null)
			GUIInventory_Tabs.shared.RefreshEquipInventoryItemImage(dicEquipInvenItem[equipType]);
	}

	/// <summary>
	/// Gloves, shoes and food are not in this list, so this call leaves their zero-count items
	/// equipped.
	/// </summary>
	public void RemoveEquipItemZeroCountAll()
	{
		RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
		RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_REEL);
		RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_LURE);
		RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);
		RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_FLOAT);
		RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.CHARM_WOOD);
	}

	/// <summary>
	/// Clears only spendable items with a count of 0 or below. The slot object's id and count are
	/// reset, the UI is told, and then the type is unequipped. Clear_ID_Count runs while the
	/// dictionary still points at the object.
	/// </summary>
	public void RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB equipType)
	{
		if(!dicEquipInvenItem.ContainsKey(equipType))
			return;
		
		if(dicEquipInvenItem[equipType] == null)
			return;
		
		BF2TableElementEquip invenEquipTable = BF2Table.shared.GetElement_EQUIP(dicEquipInvenItem[equipType].GetID());
		if(invenEquipTable == null || invenEquipTable.ItemInfo == null)
			return;
		
		if(!invenEquipTable.ItemInfo.IsSpendAble)
			return;
		
		if(dicEquipInvenItem[equipType].Count > 0)
			return;
		
		dicEquipInvenItem[equipType].Clear_ID_Count();
		
		if(GUIInventory_Tabs.shared != null)
			GUIInventory_Tabs.shared.RemoveEquipItemZeroCount(dicEquipInvenItem[equipType], equipType);
		
		SetUnEquipedInventoryItem(equipType);
	}

	/// <summary>
	/// Calls UseCount with server recording on and refreshes emptyMinIndex when the stack reaches
	/// 0. It always returns true.
	/// </summary>
	public bool UseItemFoodUserOnly(UserInvenItem invenItem)
	{
		invenItem.UseCount(true);
		if(invenItem.Count == 0)
		{
			emptyMinIndex = GetInventoryEmptyMinIndex();
		}

		return true;
	}

	/// <summary>
	/// Consumes the equipped item of a type. An unknown, unequipped or untabled item returns false;
	/// a non-spendable item returns true without using anything. When food runs out, the emptied
	/// item is unequipped and the next food with a positive count in the owned tabs is equipped,
	/// and the UI is told about both. With no replacement it returns false.
	/// </summary>
	public bool UseEquipItemCount(enTABLE_EQUIP_SUB equipType)
	{
		if(!dicEquipInvenItem.ContainsKey(equipType))
			return false;

		if(dicEquipInvenItem[equipType] == null)
			return false;

		BF2TableElementEquip invenEquipTable = BF2Table.shared.GetElement_EQUIP(dicEquipInvenItem[equipType].GetID());
        	if(invenEquipTable == null || invenEquipTable.ItemInfo == null)
        		return false;
        		
        	if(!invenEquipTable.ItemInfo.IsSpendAble)
        		return true;

		int remainCount = UseItemCount(dicEquipInvenItem[equipType], equipType);

		if(remainCount == 0 && equipType == enTABLE_EQUIP_SUB.FOOD_USER)
		{
			// Kept before unequipping so the UI can be told which item emptied.
			UserInvenItem emptyData = dicEquipInvenItem[equipType];
			SetUnEquipedInventoryItem(equipType);
			
			BF2TableElementEquip tempTable = null;
			int currentTabCount = GetCurrentTabCount();
			for(int tab=0;tab<currentTabCount;tab++)
			{
				for(int slot=0;slot<BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				{
					tempTable = BF2Table.shared.GetElement_EQUIP(invenItemTabs[tab, slot].id);
					
					if(tempTable == null)
						continue;
					
					if(equipType == tempTable.GetEquipSub() && invenItemTabs[tab, slot].Count > 0)
					{
						SetEquipedInventoryItem(equipType, invenItemTabs[tab, slot]);
						
						if(GUIInventory_Tabs.shared != null)
							GUIInventory_Tabs.shared.RefreshEquipInventoryItemImage(true, dicEquipInvenItem[equipType], equipType, emptyData);
						
						return true;
					}
				}
			}
			
			return false;
		}

		// For other types, -1 means UseCount refused the use. Otherwise the UI is refreshed, and
		// at 0 the freed slot updates emptyMinIndex.
		if(remainCount == -1)
			return false;
		
		//0(zero) is remove item
		if(GUIInventory_Tabs.shared != null)
			GUIInventory_Tabs.shared.RefreshEquipInventoryItemImage(dicEquipInvenItem[equipType]);

		if(remainCount == 0)
		{
			emptyMinIndex = GetInventoryEmptyMinIndex();
		}

		return true;
	}

	/// <summary>
	/// Clears the type without the null check of SetUnEquipedInventoryItem and without scheduling a
	/// save.
	/// </summary>
	public void UnEquipedInventoryItem(enTABLE_EQUIP_SUB equipSub)
	{
		if(dicEquipInvenItem.ContainsKey(equipSub))
		{
			dicEquipInvenItem[equipSub] = null;
			dicEquipInvenItemSyncInfo[equipSub] = false;
		}
	}

	/// <summary>
	/// Unequips only spendable items. The keys are copied into a list first, because assigning
	/// through the indexer during a foreach over the dictionary would invalidate its enumerator.
	/// </summary>
	public void UnEquipedInventoryItems()
	{
		BF2TableElement table = null;
		foreach(enTABLE_EQUIP_SUB equipType in new List<enTABLE_EQUIP_SUB>(dicEquipInvenItem.Keys))
		{
			UserInvenItem item = dicEquipInvenItem[equipType];

			if(item == null)
				continue;

			table = item.GetTable();

			if(table != null && table.ItemInfo != null && table.ItemInfo.IsSpendAble)
			{
				dicEquipInvenItem[equipType] = null;
				dicEquipInvenItemSyncInfo[equipType] = false;
			}
		}
		SaveToLocal();
	}

	/// <summary>
	/// Writes the layout Load reads back in the same order: version, modified time, account check,
	/// character flags, equip entries, tab flags, food flag, every grid cell, maps, server flag,
	/// last Halloween character and the locked-tab slot. Any change here needs a new version number
	/// and a matching branch in Load.
	/// </summary>
	public bool Save(BinaryWriter binaryWriter)
	{
		// Load accepts 101 and later and uses this number to skip fields that older files lack.
		int versionNumber = 104;
		binaryWriter.Write(versionNumber);

		BF2FilePath.SaveModifiedTime(binaryWriter);
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);		

		binaryWriter.Write(buyCharJoe);
		binaryWriter.Write(buyCharAriel);
		binaryWriter.Write(buyCharBrendan);

		binaryWriter.Write(buyCharJoe_halloween);
		binaryWriter.Write(buyCharAriel_halloween);
		binaryWriter.Write(buyCharBrendan_halloween);
		
		int arraySize = dicEquipInvenItem.Count;
		binaryWriter.Write(arraySize);

		// Each entry stores its key, whether an item is equipped, that item's realTab and realSlot
		// when it is, and the sync flag. Load resolves the position back to a grid cell.
		foreach (KeyValuePair<enTABLE_EQUIP_SUB, UserInvenItem> item in dicEquipInvenItem)
		{
			binaryWriter.Write((int)item.Key);

			bool bValidItem = item.Value != null;

			binaryWriter.Write(bValidItem);
			if(bValidItem == true)
			{
				binaryWriter.Write(item.Value.realTab);
				binaryWriter.Write(item.Value.realSlot);
			}

			binaryWriter.Write(dicEquipInvenItemSyncInfo[item.Key]);
		}
		
		binaryWriter.Write(buyTab2);
		binaryWriter.Write(buyTab3);
		binaryWriter.Write(buyTab4);

		binaryWriter.Write(activateEquipHumanFood);

		// Every cell of every tab is written, so the count is tabs times slots per tab. Load
		// divides it by slots per tab to recover the tab count.
		int arrayLength = BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT * (int)INVENTORY_TAB.COUNT;
		binaryWriter.Write(arrayLength);
		
		UserInvenItem invenItem;
		UserInvenItem[,] invenInfoItemTab = invenItemTabs;
		for(int x=0; x<invenInfoItemTab.GetLength(0); x++)
		{
			for(int y=0; y<invenInfoItemTab.GetLength(1); y++)
			{
				invenItem = invenInfoItemTab[x,y];
				invenItem.Save(binaryWriter);
				invenItem.SaveSyncInfo(binaryWriter);
			}
		}
		
		arraySize = dicLocalMaps.Count;
		binaryWriter.Write(arraySize);
		
		foreach(KeyValuePair<uint, bool> item in dicLocalMaps)
		{
			binaryWriter.Write(item.Key);
			binaryWriter.Write(item.Value);
		}

		binaryWriter.Write(bLoadInvenFromServer);

		binaryWriter.Write((int)LastBuyedHalloweenAngler);

		binaryWriter.Write(lockedTabInItem_LastTab);
		binaryWriter.Write(lockedTabInItem_LastSlot);

		return true;
	}

	/// <summary>
	/// Returns false for files older than version 101, or when the time or account check fails.
	/// Fields added later are read only when the version says they exist: Halloween flags from 102,
	/// the last Halloween character from 103 and the locked-tab slot from 104.
	/// </summary>
	public bool Load(SEBinaryReader binaryReader)
	{
		int versionNumber = binaryReader.ReadInt32();
		if(versionNumber < 101)	//Add locak map check
			return false;
		
		if(BF2FilePath.LoadModifiedTime(binaryReader) == false)
			return false;
		
		if(AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader) == false)
			return false;		

		buyCharJoe = binaryReader.ReadBoolean();
		buyCharAriel = binaryReader.ReadBoolean();
		buyCharBrendan = binaryReader.ReadBoolean();

		if(versionNumber >= 102)
		{
			buyCharJoe_halloween = binaryReader.ReadBoolean();
			buyCharAriel_halloween = binaryReader.ReadBoolean();
			buyCharBrendan_halloween = binaryReader.ReadBoolean();
		}
		
		// Each entry names its own key, so the order of equip entries in the file does not matter.
		int arraySize = binaryReader.ReadInt32();
		enTABLE_EQUIP_SUB tableEquipSubType;
		bool bEquippedItem;
		int tabTemp;
		int slotTemp;

		for(int i = 0; i < arraySize; i++)
		{
			tableEquipSubType = (enTABLE_EQUIP_SUB)binaryReader.ReadInt32();
			bEquippedItem = binaryReader.ReadBoolean();

			if(bEquippedItem == true)
			{
				tabTemp = binaryReader.ReadInt32();
				slotTemp = binaryReader.ReadInt32();

				// The cell object is referenced before its contents are loaded below. The slot
				// loop loads into these same objects, so the equip entry sees the loaded data.
				if(dicEquipInvenItem.ContainsKey(tableEquipSubType) == true)
					dicEquipInvenItem[tableEquipSubType] = invenItemTabs[tabTemp, slotTemp];
			}

			dicEquipInvenItemSyncInfo[tableEquipSubType] = binaryReader.ReadBoolean();
		}
		
		buyTab2 = binaryReader.ReadBoolean();
		buyTab3 = binaryReader.ReadBoolean();
		buyTab4 = binaryReader.ReadBoolean();

		activateEquipHumanFood = binaryReader.ReadBoolean();
		
		arraySize = binaryReader.ReadInt32();
		// Tabs beyond the grid would index out of range, so the stored count must not exceed the
		// grid's size.
		int tabCount = arraySize / BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;
		int slotCount = BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;
		
		for(int tab=0;tab<tabCount;tab++)
		{
			for(int slot=0;slot<slotCount;slot++)
			{
				invenItemTabs[tab,slot].Load(binaryReader);
				invenItemTabs[tab,slot].LoadSyncInfo(binaryReader);
				// Positions come from the loop, so every cell's realTab and realSlot match its
				// place in the grid.
				invenItemTabs[tab,slot].realTab = tab;
				invenItemTabs[tab,slot].realSlot = slot;
			}
		}
		
		arraySize = binaryReader.ReadInt32();
		uint tempUINT = 0;
		bool tempBool = false;
		for(int i=0;i<arraySize;i++)
		{
			tempUINT = binaryReader.ReadUInt32();
			tempBool = binaryReader.ReadBoolean();
			// Add throws on a duplicate key, so Load expects dicLocalMaps to be empty, as
			// InitInventoryInfo leaves it.
			dicLocalMaps.Add(tempUINT, tempBool);
		}

		bLoadInvenFromServer = binaryReader.ReadBoolean();

		if(versionNumber >= 103)
		{
			LastBuyedHalloweenAngler = (enANGLER)binaryReader.ReadInt32();
		}
		else
		{
			// Older files store no value, so the first owned Halloween character in this order is
			// used.
			if(GetBuyJoe_Halloween())
				LastBuyedHalloweenAngler = enANGLER.JOE_HALLOWEEN;
			else if(GetBuyAriel_Halloween())
				LastBuyedHalloweenAngler = enANGLER.ARIEL_HALLOWEEN;
			else if(GetBuyBrendan_Halloween())
				LastBuyedHalloweenAngler = enANGLER.BRANDEN_HALLOWEEN;
		}

		if(versionNumber >= 104)
		{
			lockedTabInItem_LastTab = binaryReader.ReadInt32();
			lockedTabInItem_LastSlot = binaryReader.ReadInt32();
		}
		
		return true;
	}
	
	/// <summary>
	/// Dirty flag. SaveToLocal only sets it and FixedUpdate does the write, so many changes in one
	/// frame cost a single encrypted write.
	/// </summary>
	bool bNeedSaveToLocal = false;

	public void SaveToLocal()
	{
		bNeedSaveToLocal = true;
	}
	
	/// <summary>
	/// Without an account type nothing is written and the flag stays set, so the write is retried
	/// on every FixedUpdate until an account exists. The flag is cleared before writing, so a
	/// failed write is logged but not retried.
	/// </summary>
	public void SaveToLocal_Real()
	{
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
			return;

		bNeedSaveToLocal = false;
		
		if(Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserInventoryInfoPath(AccountInfo.shared.GetAccountFileID())))
		{
			Debug.Log("UserInventoryInfo Write Scuccess");
		}
		else
		{
			Debug.LogError("UserInventoryInfo Write Failed!");
		}
	}
	
	/// <summary>
	/// A missing file, a failed decrypt or a rejected Load all return false and clear
	/// bLoadInvenFromServer, so the next successful login reloads from the server.
	/// </summary>
	public bool LoadFromLocal()
	{
		bool bSucceeded = false;
		string strInvenPath = BF2FilePath.GetUserInventoryInfoPath(AccountInfo.shared.GetAccountFileID());

		if(File.Exists(strInvenPath))
		{
			SEBinaryReader binaryReader;
			if(Cryptography.DecryptFile(out binaryReader, strInvenPath))
			{
				if(Load(binaryReader))
				{
					Debug.Log("UserInventoryInfo LoadFromLocal Success");
					bSucceeded = true;
				}
				
				binaryReader.Close();
			}
			else
			{
				Debug.LogError("UserInventoryInfo LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not UserInventoryInfo");
		}

		if(!bSucceeded)
		{
			bLoadInvenFromServer = false;
		}

		return bSucceeded;
	}

	/// <summary>
	/// Deferred server reloads run only while the waiting-response UI is hidden, so the grid is not
	/// rebuilt while requests are still outstanding. A pending tournament purchase is entered after
	/// the reload. The pending save is written last, so it includes any reload.
	/// </summary>
	void FixedUpdate()
	{
		if(GUIGlobalWaitingServerResponse.Shared().IsHide())
		{
			if(NOTIFY_INVENTORY_UPDATED == true)
			{
				NOTIFY_INVENTORY_UPDATED = false;	
				LoadInvenFromServer();

				if(GUIWorldMapSelectDetail.shared != null && GUIWorldMapSelectDetail.shared.bBuyedTournament)
				{
					GUIWorldMapSelectDetail.shared.bBuyedTournament = false;
					GUIWorldMapSelectDetail.shared.EnterTournament();
				}
			}

			if(NOTIFY_STAGE_UPDATED == true)
			{
				NOTIFY_STAGE_UPDATED = false;
				LoadMapFromServer();
			}
		}

		if(bNeedSaveToLocal)
			SaveToLocal_Real();
	}	
	
	/// <summary>
	/// Rebuilds the six character flags from the server's player character codes. All flags are
	/// cleared first, so a character missing on the server becomes unowned. Open world-map screens
	/// are then refreshed.
	/// </summary>
	void LoadCharacterFromServer()
	{
		Debug.Log ("UserInventoryInfo - LoadCharacterFromServer");

		if(BFProxyServer.shared.Server.Me == null)
			return;

		buyCharJoe = false;
		buyCharAriel = false;
		buyCharBrendan = false;

		buyCharJoe_halloween = false;
		buyCharAriel_halloween = false;
		buyCharBrendan_halloween = false;

		foreach(uint chr in BFProxyServer.shared.Server.Me.ChrCodePlayers)
		{
			if(chr == UserInventoryItemID.CHAR_JOE)
			{
				buyCharJoe = true;
			}
			else if(chr == UserInventoryItemID.CHAR_ARIEL)
			{
				buyCharAriel = true;
			}
			else if(chr == UserInventoryItemID.CHAR_BRENDAN)
			{
				buyCharBrendan = true;
			}
			else if(chr == UserInventoryItemID.CHAR_JOE_HALLOWEEN)
			{
				buyCharJoe_halloween = true;
			}
			else if(chr == UserInventoryItemID.CHAR_ARIEL_HALLOWEEN)
			{
				buyCharAriel_halloween = true;
			}
			else if(chr == UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN)
			{
				buyCharBrendan_halloween = true;
			}
		}
		
		SaveToLocal();
		
		if(GUIWorldMapSelectDetail.shared != null)
			GUIWorldMapSelectDetail.shared.UpdateCharacters();
		
		if(GUIWorldMapQuickMatch.shared != null)
			GUIWorldMapQuickMatch.shared.UpdateCharacters();
	}
	
	/// <summary>
	/// Replaces the local map list with the server's stages, each marked owned, which drops maps
	/// bought only locally.
	/// </summary>
	void LoadMapFromServer()
	{
		Debug.Log ("UserInventoryInfo - LoadMapFromServer");

		if(BFProxyServer.shared.Server.StageBox == null)
			return;
		
		dicLocalMaps.Clear();
		
		foreach(ElmeMex.Game.BigFish2.Stage mapsInfo in BFProxyServer.shared.Server.StageBox.Stages.Values)
		{
			if(!dicLocalMaps.ContainsKey(mapsInfo.MapCode))
				dicLocalMaps.Add(mapsInfo.MapCode, true);
 		}

		SaveToLocal();
	}
	
	/// <summary>
	/// Maps a local equip type to the server's item slot id. The out value must be set on every
	/// path, so unmapped types get STAMINA together with a false result that callers use to skip
	/// the request.
	/// </summary>
	public static bool ConvertEquipSubTypeToServerItemSlotType(enTABLE_EQUIP_SUB nEquipSubType, out ElmeMex.Game.BigFish2.ITEM_SLOT_ID itemSlotID)
	{
		if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.ROD;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_FLOAT)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.FLOAT;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_REEL)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.REEL;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_LURE)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.BAIT;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.LINE;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.FOOD_USER)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.STAMINA;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.MEMBERS)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.CHARACTER;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.CHARM_WOOD)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.CHARM;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_GLOVES)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.GLOVE;
			return true;
		}
		else if(nEquipSubType == enTABLE_EQUIP_SUB.EQUIP_SHOES)
		{
			itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.SHOES;
			return true;
		}
		
		itemSlotID = ElmeMex.Game.BigFish2.ITEM_SLOT_ID.STAMINA;

		return false;
	}

	/// <summary>
	/// Rebuilds the whole inventory from the server's player data. The owned tab count is taken
	/// before InitInventoryInfo resets the tab flags, so the UI can switch to a newly unlocked tab
	/// afterwards. After the rebuild every equip type is marked synced and characters and maps are
	/// reloaded. When logged in, the local choices captured by InitInventoryInfo are then sent as
	/// equip or unequip requests.
	/// </summary>
	void LoadInvenFromServer()
	{
		Debug.Log ("UserInventoryInfo - LoadInvenFromServer");
		
		if(BFProxyServer.shared.Server.Me == null)
			return;

		int beforeTabCount = 1;

		if(buyTab2)
			beforeTabCount++;
		
		if(buyTab3)
			beforeTabCount++;
		
		if(buyTab4)
			beforeTabCount++;

		InitInventoryInfo();
		
		foreach(KeyValuePair<byte, ElmeMex.Game.BigFish2.Inventory> pair in BFProxyServer.shared.Server.Me.Inventories)
		{
			byte tab = pair.Key;

			// Server tabs are keyed by a byte index, and entries at or past INVENTORY_TAB.COUNT
			// are ignored, as are slots past the per-tab maximum.
			if((byte)INVENTORY_TAB.COUNT <= tab)
				continue;

			ElmeMex.Game.BigFish2.Inventory inventory = pair.Value;

			//Tab 정보
			if(tab == (byte)INVENTORY_TAB.INVENTORY_2)
			{
				buyTab2 = inventory.IsUnlock;
			}
			else if(tab == (byte)INVENTORY_TAB.INVENTORY_3)
			{
				buyTab3 = inventory.IsUnlock;
			}
			else if(tab == (byte)INVENTORY_TAB.INVENTORY_4)
			{
				// The delegate fires only on the change from locked to unlocked.
				if(buyTab4 == false && inventory.IsUnlock == true)
				{
					if(deleInventoryTabMaxBuying != null)
						deleInventoryTabMaxBuying.Invoke();
				}

				buyTab4 = inventory.IsUnlock;
				deleInventoryTabMaxBuying = null;
			}

			//Item 정보
			foreach(KeyValuePair<byte, ElmeMex.Game.BigFish2.InventorySlot> pair2 in inventory.Slots)
			{
				byte slot = pair2.Key;

				if((byte)BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT <= slot)
					continue;

				ElmeMex.Game.BigFish2.InventorySlot inventorySlot = pair2.Value;
				
                	   	// Each cell is filled in place, which keeps the object identity that equip
                	   	// entries rely on.
                	   	invenItemTabs[tab, slot].Set(inventorySlot.ItemCode, inventorySlot.Quantity, tab, slot);	    
                    		invenItemTabs[tab, slot].SetUpgradeLevel(inventorySlot.UpgradeLevel);
                    		invenItemTabs[tab, slot].InitSyncInfo(tab, slot);
                    		
				// Equip entries are restored from the server's flags and point at the slot objects
				// just filled.
				if(inventorySlot.IsActivated || inventorySlot.IsEquipped)
				{
					BF2TableElementEquip table = BF2Table.shared.GetElement_EQUIP(inventorySlot.ItemCode);
					if(table != null)
						SetEquipedInventoryItem(table.GetEquipSub(), invenItemTabs[tab, slot], true);
				}

				// Freshly gained food found in a slot becomes a pending FOOD_USER equip. The
				// replay below sends it when the server has no food equipped.
				if(listLastGainFoodItem.Count > 0)
				{
					foreach(uint itemCode in listLastGainFoodItem)
					{
						if(itemCode == inventorySlot.ItemCode)
						{
							LocalEquipInfoForSync localEquipInfo = new LocalEquipInfoForSync();
							localEquipInfo.nEquipSubType = enTABLE_EQUIP_SUB.FOOD_USER;
							localEquipInfo.id = inventorySlot.ItemCode;
							localEquipInfo.tab = tab;
							localEquipInfo.slot = slot;
							this.listEquipInfoForSync.Add(localEquipInfo);
							break;
						}
					}
				}
			}
		}

		// The shop flag marks a purchase that just finished, so the locked-tab prompt is checked
		// once and the flag is cleared.
		if(MainShopCategoryUI.shared != null && MainShopCategoryUI.shared.bRecvBuyGoodsItemOK == true)
		{
			CheckLockedTabInItemState();
			MainShopCategoryUI.shared.bRecvBuyGoodsItemOK = false;
		}
		
		if(GUIStrengthenMainFrame.shared != null)
		{
			GUIStrengthenMainFrame.shared.RefreshStrengthenItems(true);
		}
		
		if(MainShopCategoryUI.shared != null)
		{
			MainShopCategoryUI.shared.RefreshCategoryMoneys();
		}

		listLastGainFoodItem.Clear();

		if(GUIInventory_Tabs.shared!=null)
		{
			GUIInventory_Tabs.shared.RefreshTabBtn();

			int nowOpenTabCount = 1;; 

			if(buyTab2)
			{
				nowOpenTabCount++;
			}
			if(buyTab3)
			{
				nowOpenTabCount++;
			}
			if(buyTab4)
			{
				nowOpenTabCount++;
			}

			// Example: one tab before and two now selects tab index 1, the new tab.
			if(beforeTabCount <  nowOpenTabCount)
			{
				GUIInventory_Tabs.shared.SetActiveTab(nowOpenTabCount - 1);
			}
			else
			{
				GUIInventory_Tabs.shared.SetActiveTab();
			}
		}
		
		if(GUIInventory_Character.shared!=null)
		{
			GUIInventory_Character.shared.RefreshAll();
		}
		
		// This runs after the rebuild because SetEquipedInventoryItem marks each type unsynced.
		foreach(enTABLE_EQUIP_SUB equipType in dicEquipInvenItem.Keys)
			dicEquipInvenItemSyncInfo[equipType] = true;

		LoadCharacterFromServer();
		LoadMapFromServer();

		bLoadInvenFromServer = true;

		SaveToLocal();

		// Counts the equip requests sent below; each EQUIP_ITEM event decrements it.
		requestSend_Equip_Count = 0;

		if(BFProxyServer.shared.Server.IsLogin == true)
		{
			foreach(LocalEquipInfoForSync localEquipInfo in listEquipInfoForSync)
			{
				// Id 0 means the player unequipped the type locally, so the server's equipped item
				// is unequipped.
				if(localEquipInfo.id == 0)
				{
					if(dicEquipInvenItem[localEquipInfo.nEquipSubType] != null)
					{
						UserInvenItem invenItem = dicEquipInvenItem[localEquipInfo.nEquipSubType];
						uint id = invenItem.id;

						ElmeMex.Game.BigFish2.ITEM_SLOT_ID itemSlotId;
						if(ConvertEquipSubTypeToServerItemSlotType(BF2TableElement.GetEquipSub(id), out itemSlotId))
						{
							GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EQUIP_ITEM);
							BFProxyServer.shared.Server.EquipItem(false, itemSlotId, (byte)invenItem.realTab, (byte)invenItem.realSlot);
							requestSend_Equip_Count++;
							Debug.Log("UnEquipped : Tab = " + invenItem.realTab + " , Slot = " + invenItem.realSlot);
						}
					}
				}
				else if(dicEquipInvenItem[localEquipInfo.nEquipSubType] == null)
				{
					// The local item is equipped but the server has none. The equip is sent only
					// if the recorded slot still holds the same id after the rebuild.
					ElmeMex.Game.BigFish2.ITEM_SLOT_ID itemSlotId;
					if(invenItemTabs[localEquipInfo.tab, localEquipInfo.slot].id == localEquipInfo.id && 
					   ConvertEquipSubTypeToServerItemSlotType(BF2TableElement.GetEquipSub(localEquipInfo.id), out itemSlotId))
					{
						GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EQUIP_ITEM);
						BFProxyServer.shared.Server.EquipItem(true, itemSlotId, (byte)localEquipInfo.tab, (byte)localEquipInfo.slot);
						requestSend_Equip_Count++;
						Debug.Log("Equipped : Tab = " + localEquipInfo.tab + " , Slot = " + localEquipInfo.slot);
					}
				}
				else if(	localEquipInfo.tab != dicEquipInvenItem[localEquipInfo.nEquipSubType].realTab ||
				        	localEquipInfo.slot != dicEquipInvenItem[localEquipInfo.nEquipSubType].realSlot)
				{
					// Both sides hold an item but at different positions. The server's item is
					// unequipped and then the local one is equipped, each only when its type maps
					// to a server slot.
					UserInvenItem invenItem = dicEquipInvenItem[localEquipInfo.nEquipSubType];

					uint id = invenItem.id;

					ElmeMex.Game.BigFish2.ITEM_SLOT_ID itemSlotId;
					if(ConvertEquipSubTypeToServerItemSlotType(BF2TableElement.GetEquipSub(id), out itemSlotId))
					{
						GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EQUIP_ITEM);
						BFProxyServer.shared.Server.EquipItem(false, itemSlotId, (byte)invenItem.realTab, (byte)invenItem.realSlot);
						requestSend_Equip_Count++;
						Debug.Log("UnEquipped : Tab = " + invenItem.realTab + " , Slot = " + invenItem.realSlot);
					}
			
                    uint equipID = localEquipInfo.id;
                    if (ConvertEquipSubTypeToServerItemSlotType(BF2TableElementEquip.GetEquipSub(equipID), out itemSlotId))
					{
						GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EQUIP_ITEM);
						BFProxyServer.shared.Server.EquipItem(true, itemSlotId, (byte)localEquipInfo.tab, (byte)localEquipInfo.slot);
						requestSend_Equip_Count++;
						Debug.Log("Equipped : Tab = " + localEquipInfo.tab + " , Slot = " + localEquipInfo.slot);
					}					
				}
			}
		}

		if(GUIWorldMapWholeViewBtns.shared != null)
			GUIWorldMapWholeViewBtns.shared.UpdateTitanium();

		if(GUIGachaMachine.shared != null)
		{
			GUIGachaMachine.shared.UpdateCoin();
		}
	}
	
	int requestSend_Equip_Count = 0;
	/// <summary>
	/// Callback stored by SyncToServer. It gets true once use counts are flushed, either at once or
	/// from the USE_ITEM handler, and false when not connected or on a disconnect while waiting.
	/// </summary>
	Action<bool> actionResult = null;

	/// <summary>
	/// Free maps are bought first, then use counts are flushed through requestSend_ItemUse.
	/// </summary>
	public void SyncToServer(Action<bool> actionResult_)
	{
		actionResult = actionResult_;
		
		FreeMapsBuyAll();
		
		RequestIfLogin(requestSend_ItemUse);
	}
	
	/// <summary>
	/// Sends a buy request for each stage that is not a minigame, has no map item and is free in
	/// one currency: BuyPrice 0 with BuyTitanium -1, or BuyPrice -1 with BuyTitanium 0. No callback
	/// is passed, so the results are not handled here.
	/// </summary>
	public void FreeMapsBuyAll()
	{
		foreach(DictionaryEntry pair in BF2Table.hashTableElement[(int)TABLE_ELEMENT_TYPE.BF_STAGE])
		{
			BF2TableElementStage table = pair.Value as BF2TableElementStage;
			if(table.isMinigameMap())
				continue;
			if(table.hasMapItem())
				continue;

			if(table.ItemInfo.BuyPrice == 0 && table.ItemInfo.BuyTitanium == -1 ||table.ItemInfo.BuyPrice == -1 && table.ItemInfo.BuyTitanium == 0)
			{
				BFProxyServer.shared.Server.BuyGoods(table.ItemInfo.GoodsCode, null, null, 0, false, null);
			}
		}
	}
	
	int requestSend_UseItem_Count = 0;

	/// <summary>
	/// For each slot in every tab with uses not yet reported, it sends one UseItem, resets the
	/// counter and then schedules a save. With nothing to send, it reloads from the server and
	/// reports success at once. Otherwise it returns true, and the USE_ITEM handler reports once
	/// every response has arrived.
	/// </summary>
	bool requestSend_ItemUse(bool bConnect)
	{
		requestSend_UseItem_Count = 0;

		if(bConnect)
		{
			for(byte tab=0;tab<(int)INVENTORY_TAB.COUNT;tab++)
			{
				for(byte slot=0;slot<(int)BF2Global.INVENTORY_ONE_TAB_ITEM_MAX_COUNT;slot++)
				{
					if(invenItemTabs[tab, slot].usedCountForSync > 0)
					{
						requestSend_UseItem_Count++;
						GUIGlobalWaitingServerResponse.Shared().PushResponse(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.USE_ITEM);
						BFProxyServer.shared.Server.UseItem(tab, slot, (byte)invenItemTabs[tab, slot].usedCountForSync);						
						invenItemTabs[tab, slot].usedCountForSync = 0;
					}
				}
			}
			
			SaveToLocal();

			if(requestSend_UseItem_Count == 0)
			{
				LoadInvenFromServer();

				if(actionResult!=null)
					actionResult(true);
			}
			else
			{
				return true;
			}
		}
		else
		{
			if(actionResult!=null)
				actionResult(false);
		}
		
		return false;
	}
	
	// 오프라인 상태에서 게임을 시작했을때 가지고 있는 아이템 
	public void ProvideItemForRegisterUser_OfflineMode()
	{
		// The starting-item data row is chosen by service market and by paid or free build. A
		// market not listed leaves tableData null, so nothing is granted, though the saves below
		// still run.
		BF2TableElementData tableData = null;

		enSERVICE_MARKET service_market = BF2Global.serviceMarket; 

		if(service_market == enSERVICE_MARKET.GOOGLE)
		{
			if(BF2Global.shared.isPaidVersion())
			{
				tableData = BF2Table.shared.GetElement_DATA(603013010);
			}
			else
			{
				tableData = BF2Table.shared.GetElement_DATA(603013020);
			}
		}
		else if(service_market == enSERVICE_MARKET.OLLEH)
		{
			if(BF2Global.shared.isPaidVersion())
			{
				tableData = BF2Table.shared.GetElement_DATA(603011010);
			}
			else
			{
				tableData = BF2Table.shared.GetElement_DATA(603011020);
			}
		}
        else if (service_market == enSERVICE_MARKET.APPSTORE || service_market == enSERVICE_MARKET.FACEBOOK)
        {
            if (BF2Global.shared.isPaidVersion())
            {
                tableData = BF2Table.shared.GetElement_DATA(603012010);
            }
            else
            {
                tableData = BF2Table.shared.GetElement_DATA(603012020);
            }
        }
        else if (service_market == enSERVICE_MARKET.TSTORE)
        {
            if (BF2Global.shared.isPaidVersion())
            {
                tableData = BF2Table.shared.GetElement_DATA(603014010);
            }
            else
            {
                tableData = BF2Table.shared.GetElement_DATA(603014020);
            }
        }
        else if (service_market == enSERVICE_MARKET.NSTORE)
        {
            if (BF2Global.shared.isPaidVersion())
            {
                tableData = BF2Table.shared.GetElement_DATA(603015010);
            }
            else
            {
                tableData = BF2Table.shared.GetElement_DATA(603015020);
            }
        }
        else if (service_market == enSERVICE_MARKET.LGUSTORE)
        {
            if (BF2Global.shared.isPaidVersion())
            {
                tableData = BF2Table.shared.GetElement_DATA(603016010);
            }
            else
            {
                tableData = BF2Table.shared.GetElement_DATA(603016020);
            }
        }



		if(tableData!=null)
		{
			List<TableElementDataItemGain> listData = new List<TableElementDataItemGain>();
			
			foreach(TableElementDataItemGain data in tableData.datas)
			{
				if(data!=null)
				{
					listData.Add(data);
				}
			}
			
			// Entries are sorted by item code before granting, so the inventory slots filled below
			// follow code order.
			listData.Sort(TableElementDataItemGain.SortItemCode);
			
			int tempCount = 0;
			foreach(TableElementDataItemGain data in listData)
			{
				// Only the first item id and count of each entry are used, and both must be
				// positive. One id is credited straight to coins; unknown ids, the tab item and
				// assistants are skipped. Maps, characters and fish food go to their own stores,
				// and other equip items fill tab 0 in order.
				if(data.itemID[0] > 0 && data.count[0] > 0)
				{
					if(data.itemID[0] == 1000000)
					{
						UserProfileInfo.shared.coin += data.count[0];
					}
					else if(BF2Table.shared.GetElement(data.itemID[0]) == null)
					{
						continue;
					}
					else if(data.itemID[0] == BF2Global.BUY_TAB_ITEM_CODE)
					{
						continue;
					}
					else if(BF2TableElement.GetEquipSub(data.itemID[0]) == enTABLE_EQUIP_SUB.ASSISTANT)
					{
						continue;
					}
					else if(BF2TableElement.GetEquipSub(data.itemID[0]) == enTABLE_EQUIP_SUB.LOCAL_MAP)
					{
						// The assignment after the Add also turns an existing false entry into
						// owned.
						if(dicLocalMaps.ContainsKey(data.itemID[0]) == false)			
							dicLocalMaps.Add(data.itemID[0], true);
						
						dicLocalMaps[data.itemID[0]] = true;
					}
					else if(BF2TableElement.GetEquipSub(data.itemID[0]) == enTABLE_EQUIP_SUB.MEMBERS)
					{
						if(data.itemID[0] == UserInventoryItemID.CHAR_JOE)
						{
							buyCharJoe = true;
						}
						else if(data.itemID[0] == UserInventoryItemID.CHAR_ARIEL)
						{
							buyCharAriel = true;
						}
						else if(data.itemID[0] == UserInventoryItemID.CHAR_BRENDAN)
						{
							buyCharBrendan = true;
						}
						else if(data.itemID[0] == UserInventoryItemID.CHAR_JOE_HALLOWEEN)
						{
							buyCharJoe_halloween = true;
						}
						else if(data.itemID[0] == UserInventoryItemID.CHAR_ARIEL_HALLOWEEN)
						{
							buyCharAriel_halloween = true;
						}
						else if(data.itemID[0] == UserInventoryItemID.CHAR_BRENDAN_HALLOWEEN)
						{
							buyCharBrendan_halloween = true;
						}
					}
					else if(BF2TableElement.GetEquipSub(data.itemID[0]) == enTABLE_EQUIP_SUB.FOOD_FISH)
					{
						AquariumData aqua = UserAquariumInfo.Shared().GetAquariumData();
						
						bool bNewFood = true;
						
						// Fish food merges into an existing entry with the same id by adding the
						// counts; otherwise a new entry is appended.
						for(int i = 0; i < aqua.listFishFood.Count; i++)
						{
							if(aqua.listFishFood[i].id == data.itemID[0])
							{
								bNewFood = false;
								aqua.listFishFood[i].count += data.count[0];
								break;
							}
						}
						
						if(bNewFood == true)
						{
							FishFoodInfo foodInfo = new FishFoodInfo();
							foodInfo.id = data.itemID[0];
							foodInfo.count = data.count[0];
							aqua.listFishFood.Add(foodInfo);
						}
					}
					else
					{
						// tempCount grows only for items placed, so the granted items fill tab 0
						// contiguously from slot 0.
						if(BF2Table.shared.GetElement_EQUIP(data.itemID[0]) != null)
						{
							// Inventory Item
							invenItemTabs[0, tempCount].Set(data.itemID[0], data.count[0], 0, tempCount);
							tempCount++;
						}
					}
				}
			}
		}
		
		UserProfileInfo.shared.SaveToLocal();
		UserAquariumInfo.Shared().SaveToLocal();
		SaveToLocal();
	}

	/// <summary>
	/// True when every cell of every tab has id 0; foreach over a two-dimensional array visits all
	/// cells.
	/// </summary>
	bool IsInvenAllEmpty()
	{
		foreach(UserInvenItem item in invenItemTabs)
		{
			if(item.id != 0)
				return false;
		}

		return true;
	}

	/// <summary>
	/// LOGIN reloads only when the grid was never filled from the server or is entirely empty.
	/// MOVE_ITEM and USE_ITEM responses are ignored unless bWaitingResponse is set. Inventory
	/// notifications and GET_STAGE_INFO set flags for FixedUpdate, while character and stage
	/// notifications reload at once.
	/// </summary>
	protected override void ServerEventHandler(ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		
		switch(code)
		{
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.LOGIN:
			{
				if(retCode == 0)
				{
					if(bLoadInvenFromServer == false || IsInvenAllEmpty())
					{
						LoadInvenFromServer();
					}
				}
			}
			break;
            
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.MOVE_ITEM:
			{
				if(bWaitingResponse == false) break;
				bWaitingResponse = false;

				if(retCode == 0)
				{
					// ASSISTANT is only a placeholder; the bool flags decide whether each type is
					// used.
					bool bSrcEquippedItem_Moved = false;
					enTABLE_EQUIP_SUB srcEquipSub = enTABLE_EQUIP_SUB.ASSISTANT;
					
					bool bDestEquippedItem_Moved = false;
					enTABLE_EQUIP_SUB destEquipSub = enTABLE_EQUIP_SUB.ASSISTANT;

					// Finds which equip entries point at the moved cells, by their realTab and
					// realSlot.
					foreach(KeyValuePair<enTABLE_EQUIP_SUB, UserInvenItem> pair in dicEquipInvenItem)
					{
						if(pair.Value == null)
							continue;

						if(pair.Value.realSlot == request_moveItem_srcSlot && pair.Value.realTab == request_moveItem_srcTab)
						{
							bSrcEquippedItem_Moved = true;
							srcEquipSub = pair.Key;
						}
						
						if(pair.Value.realSlot == request_moveItem_destSlot && pair.Value.realTab == request_moveItem_destTab)
						{
							bDestEquippedItem_Moved = true;
							destEquipSub = pair.Key;
						}
					}

					Debug.Log("bSrcEquippedItem_Moved: " + bSrcEquippedItem_Moved);
					Debug.Log("bDestEquippedItem_Moved: " + bDestEquippedItem_Moved);

					// Only a move that involves an equipped item changes local state here. The two
					// cell objects swap ids, and each equip entry is repointed to the other cell
					// so it follows the item to its new position.
					if(bSrcEquippedItem_Moved || bDestEquippedItem_Moved)
					{
						UserInvenItem src = invenItemTabs[request_moveItem_srcTab, request_moveItem_srcSlot];
						UserInvenItem dest = invenItemTabs[request_moveItem_destTab, request_moveItem_destSlot];
						
						BF2Math.Swap(ref src.id, ref dest.id);
						
						if(bSrcEquippedItem_Moved)
							dicEquipInvenItem[srcEquipSub] = dest;
						
						if(bDestEquippedItem_Moved)
							dicEquipInvenItem[destEquipSub] = src;
					}
				}
			}
			break;

		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.EQUIP_ITEM:
			{
				// No range check is made; the counter only tracks how many equip responses are
				// pending.
				requestSend_Equip_Count--;
			}
			break;

		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.USE_ITEM:
			if(bWaitingResponse == false) break;

			requestSend_UseItem_Count--;

			// The last response clears waiting, schedules an inventory reload for FixedUpdate and
			// reports success.
			if(requestSend_UseItem_Count <= 0)
			{	
				bWaitingResponse = false;
				NOTIFY_INVENTORY_UPDATED = true;
				if(actionResult!=null)
					actionResult(true);
			}
			break;
			
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_INVENTORY_SLOT_UPDATED:
			{
				if(retCode == 0)
					NOTIFY_INVENTORY_UPDATED = true;
			}
			break;
			
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_INVENTORY_UPDATED:
			{
				if(retCode == 0)
					NOTIFY_INVENTORY_UPDATED = true;
			}
			break;
			
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_CHARACTER_UPDATED:
			if(retCode == 0)
				LoadCharacterFromServer();
			break;
			
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.NOTIFY_STAGE_UPDATED:
			if(retCode == 0)
				LoadMapFromServer();
			break;
			
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.GET_STAGE_INFO:
			if(retCode == 0)
				NOTIFY_STAGE_UPDATED = true;
			break;
			
		case ElmeMex.Game.BigFish2.NOTIFY_EVENT_CODE.DISCONNECT_FROM_SERVER:
			
			// A disconnect during a use-item flush reports failure once and drops the remaining
			// count.
			if(bWaitingResponse == true && requestSend_UseItem_Count > 0)
			{
				requestSend_UseItem_Count = 0;
				if(actionResult!=null)
					actionResult(false);
			}
			
			bWaitingResponse = false;
			break;
		}
	}
	
	/// <summary>
	/// During application quit it returns before base.OnDestroy, which leaves shared set.
	/// </summary>
	protected override void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;
		
		base.OnDestroy();
		
		shared = null;
	}
}
