/*
 * Runs the inventory tab shown beside the strengthen screen, where the player drags a fishing pole
 * or reel into an equip slot and a feather into a feather slot. The tab keeps those slots, the
 * titanium cost text and GUIStrengthenMainFrame's odds display in step with each other. TouchBegin
 * gives a touch to the main frame, picks up an item from a strengthen slot into takeItemSlot, or
 * falls back to the base inventory drag. TouchEnd either drops a picked-up slot item back on the
 * inventory grid, handles a release on a grid cell, or tries to place the base class's dragged
 * item with UpStrengthenItem_OnPage. strengthenFishingPoleTotalNumber holds the slotted
 * equipment's enchant level and is shared by the feather rules, the titanium cost lookup and the
 * odds display. After a shop visit, RefreshStrengthenItems re-reads both slotted items from
 * UserInventoryInfo.
 */
using UnityEngine;

public class GUIInventory_Tabs_InStrengthen : GUIInventory_Tabs
{
	/// <summary>
	/// Holds the pole or reel to strengthen. It stays null until the first placement, and after
	/// Clear an ID of 0 means empty, so every emptiness check tests both.
	/// </summary>
	private InventoryItemSlot invenStrengthenEquipSlot;

	private SETextMesh_Play txtInvenStrengthenEquipSlot;

	private SETextMesh_Play txtNeedTitaniumCount;

	private SpritePlay sprTitaniumImage;

	/// <summary>
	/// Holds the feather. It follows the same null-or-ID-0 emptiness rule as the equip slot.
	/// </summary>
	private InventoryItemSlot invenLuckyFeatherSlot;

	private SpritePlay sprInvenResultSlot;

	private SETextMesh_Play txtInvenResultPlusNumber;

	/// <summary>
	/// The hit rectangles are in the coordinate space returned by GetLTScreenPositionRate and are
	/// filled in by InitStrengthen.
	/// </summary>
	private SERect StrengthenEquipSlotRect;

	private SERect StrengthenTitaniumSlotRect;

	private SERect StrengthenLuckyFeatherSlotRect;

	private SERect StrengthenResultSlotRect;

	/// <summary>
	/// Releasing a dragged inventory item inside this area places it into the equip or feather
	/// slot.
	/// </summary>
	private SERect StrengthenEquipAreaRect;

	/// <summary>
	/// Releasing an item picked up from a strengthen slot inside this grid area removes it from
	/// that slot.
	/// </summary>
	private SERect InventorySlotRect;

	/// <summary>
	/// Copy of the item picked up from a strengthen slot while it is being dragged. Its ID is above
	/// 0 only during the drag, and the strengthen slot itself is not emptied until the release.
	/// </summary>
	private InventoryItemSlot takeItemSlot = new InventoryItemSlot();

	/// <summary>
	/// Enchant level of the slotted equipment, or 0 when the slot is empty.
	/// </summary>
	private int strengthenFishingPoleTotalNumber;

	private BF2TableElementData tableEleStrengthenData;

	/// <summary>
	/// Set when the main frame consumed the touch in TouchBegin, so that TouchMove and TouchEnd
	/// ignore the rest of that touch.
	/// </summary>
	public bool bStrengthenUITouchProcess;

	/// <summary>
	/// The base constructor builds the tabs first, so InitStrengthen can shift
	/// listSprInventoryTabs. At least four tab entries are needed.
	/// </summary>
	public GUIInventory_Tabs_InStrengthen(PlayObjectPanel parentBase, UserInvenItem[,] invenTabs, bool buyTab2, bool buyTab3, bool buyTab4) : base(parentBase, invenTabs, buyTab2, buyTab3, buyTab4)
	{
		InitStrengthen();
	}

	public InventoryItemSlot GetInvenStrengthenEquipSlot()
	{
		return invenStrengthenEquipSlot;
	}

	public InventoryItemSlot GetInvenLuckyFeatherSlot()
	{
		return invenLuckyFeatherSlot;
	}

	/// <summary>
	/// The base-class refresh and use hooks below only log on this tab, so base inventory image
	/// updates do not change anything here.
	/// </summary>
	public override void RemoveEquipItemZeroCount(UserInvenItem equipItem, enTABLE_EQUIP_SUB equipType)
	{
		Debug.Log("override");
	}

	public override void RefreshInventoryItemImageOnly(UserInvenItem invenItem)
	{
		Debug.Log("override");
	}

	public override void RefreshEquipInventoryItemImage(bool bAutoEquipedInventoryItem, UserInvenItem equipItem, enTABLE_EQUIP_SUB tableEquipSub, UserInvenItem releaseInvenItem)
	{
		Debug.Log("override");
	}

	public override void RefreshInventoryItemImage(UserInvenItem invenItem, bool bDeleteItemImage)
	{
		Debug.Log("override");
	}

	protected override void UseInventoryItem(UserInvenItem invenItem)
	{
		Debug.Log("override");
	}

	public override void SetActiveImageIcons()
	{
		Debug.Log("override");
	}

	/// <summary>
	/// A slot counts as empty when it was never created or when it was cleared to ID 0.
	/// </summary>
	public bool IsEmptyStrengthenEquipSlot()
	{
		if (invenStrengthenEquipSlot == null || invenStrengthenEquipSlot.GetID() <= 0u)
		{
			return true;
		}
		return false;
	}

	public bool IsEmptyLuckyFeatherSlot()
	{
		if (invenLuckyFeatherSlot == null || invenLuckyFeatherSlot.GetID() <= 0u)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares the feather slot's ID with a fixed item ID. A null slot counts as neither feather
	/// kind.
	/// </summary>
	public bool bIsLuckyFeather()
	{
		if (invenLuckyFeatherSlot != null && invenLuckyFeatherSlot.GetID() == 503020020u)
		{
			return true;
		}
		return false;
	}

	public bool bIsGoldenFeather()
	{
		if (invenLuckyFeatherSlot != null && invenLuckyFeatherSlot.GetID() == 503020010u)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must run before UpStrengthenItem_OnPage or RefreshStrengthenItems. Both call
	/// sprTitaniumImage.Active() without a null check whenever titanium is above 0.
	/// </summary>
	public void SetInitTitanium()
	{
		sprTitaniumImage = SpritePlay.CreateSpritePlay(GUIInventory_Tabs.playObjectTabBasePanel, BF2FilePath.BUILTIN_SHOP + "SHOP_ICON/SHOP_UPGRADE_ICON.ISP", 0);
		sprTitaniumImage.SetPosition(-184f, -108f);
		sprTitaniumImage.SetScale(0.6f);
		SetTitaniumNeedNumber();
		if (UserProfileInfo.shared.GetTitanium() <= 0)
		{
			sprTitaniumImage.InActive();
		}
	}

	/// <summary>
	/// Checks run in order: equipment, then titanium, then feather, and the first missing one is
	/// reported. With no pole and no titanium, the result is NOT_FISHINGPOLE.
	/// </summary>
	public enSTRENGTHEN_STARTSTATE CheckIsStrengthenItem()
	{
		if (invenStrengthenEquipSlot == null || invenStrengthenEquipSlot.GetID() <= 0u)
		{
			return enSTRENGTHEN_STARTSTATE.NOT_FISHINGPOLE;
		}
		if (UserProfileInfo.shared.GetTitanium() <= 0)
		{
			return enSTRENGTHEN_STARTSTATE.NOT_TITANIUM;
		}
		if (invenLuckyFeatherSlot == null || invenLuckyFeatherSlot.GetID() <= 0u)
		{
			return enSTRENGTHEN_STARTSTATE.NOT_LUCKYFEATHER;
		}
		return enSTRENGTHEN_STARTSTATE.FULL;
	}

	/// <summary>
	/// Colours by enchant tier. 0–4 is green, 5–9 is red and 10 or more is blue-violet; for
	/// example, +7 gives (1, 0.2, 0.2). An empty slot gives white.
	/// </summary>
	public Color GetStrengthenEquipLevelColor()
	{
		if (invenStrengthenEquipSlot == null || invenStrengthenEquipSlot.GetID() <= 0u)
		{
			return Color.white;
		}
		int enchantCount = invenStrengthenEquipSlot.invenItem.enchantCount;
		if (enchantCount >= 10)
		{
			return new Color(0.45f, 0.45f, 1f, 1f);
		}
		if (enchantCount >= 5)
		{
			return new Color(1f, 0.2f, 0.2f, 1f);
		}
		return new Color(0f, 0.95f, 0f, 1f);
	}

	/// <summary>
	/// Each Set takes a position and a 70×70 size for the slot rectangles. The equip, titanium and
	/// feather slots sit 94 apart on the same row. The four tab sprites are then nudged right by 6,
	/// 5, 4 and 3.
	/// </summary>
	private void InitStrengthen()
	{
		StrengthenEquipSlotRect.Set(179f, 197f, 70f, 70f);
		StrengthenTitaniumSlotRect.Set(273f, 197f, 70f, 70f);
		StrengthenLuckyFeatherSlotRect.Set(367f, 197f, 70f, 70f);
		StrengthenEquipAreaRect.Set(136f, 114f, 336f, 456f);
		InventorySlotRect.Set(498f, 151f, 320f, 248f);
		listSprInventoryTabs[0].spriteTab.SetPosition(listSprInventoryTabs[0].spriteTab.GetPosition().x + 6f, listSprInventoryTabs[0].spriteTab.GetPosition().y);
		listSprInventoryTabs[1].spriteTab.SetPosition(listSprInventoryTabs[1].spriteTab.GetPosition().x + 5f, listSprInventoryTabs[1].spriteTab.GetPosition().y);
		listSprInventoryTabs[2].spriteTab.SetPosition(listSprInventoryTabs[2].spriteTab.GetPosition().x + 4f, listSprInventoryTabs[2].spriteTab.GetPosition().y);
		listSprInventoryTabs[3].spriteTab.SetPosition(listSprInventoryTabs[3].spriteTab.GetPosition().x + 3f, listSprInventoryTabs[3].spriteTab.GetPosition().y);
	}

	/// <summary>
	/// A level of 0 or less hides the "+N" text. Otherwise the text is created on first use and
	/// given equipLevel as format argument 0.
	/// </summary>
	private void SetEquipPlusNumber(int equipLevel)
	{
		if (equipLevel <= 0)
		{
			if (txtInvenStrengthenEquipSlot != null)
			{
				txtInvenStrengthenEquipSlot.InActive();
			}
			return;
		}
		if (txtInvenStrengthenEquipSlot == null)
		{
			txtInvenStrengthenEquipSlot = SETextMesh_Play.CreateTextMeshPlay(405020090u);
			txtInvenStrengthenEquipSlot.SetPosition(-253f, -89f);
			txtInvenStrengthenEquipSlot.SetRightCenterAlignment();
		}
		// Detaching and re-inserting moves the text to the end of the panel's object manager,
		// after the slot icon positioned earlier.
		txtInvenStrengthenEquipSlot.Detach();
		GUIInventory_Tabs.playObjectTabBasePanel.playObjectManager.InsertToLast(txtInvenStrengthenEquipSlot);
		txtInvenStrengthenEquipSlot.Active();
		txtInvenStrengthenEquipSlot.textMesh.SetAppendFormatInTable(0, equipLevel);
		txtInvenStrengthenEquipSlot.UpdateAnimationRecursively();
	}

	/// <summary>
	/// Hides the cost text when no equipment is slotted. Otherwise it shows the titanium cost for
	/// the slotted item's current enchant level.
	/// </summary>
	private void SetTitaniumNeedNumber()
	{
		if (invenStrengthenEquipSlot == null || invenStrengthenEquipSlot.GetID() <= 0u)
		{
			if (txtNeedTitaniumCount != null)
			{
				txtNeedTitaniumCount.InActive();
			}
			return;
		}
		if (txtNeedTitaniumCount == null)
		{
			txtNeedTitaniumCount = SETextMesh_Play.CreateTextMeshPlay(405050020u);
			txtNeedTitaniumCount.SetPosition(-159f, -89f);
			txtNeedTitaniumCount.SetRightCenterAlignment();
		}
		txtNeedTitaniumCount.Detach();
		GUIInventory_Tabs.playObjectTabBasePanel.playObjectManager.InsertToLast(txtNeedTitaniumCount);
		txtNeedTitaniumCount.Active();
		txtNeedTitaniumCount.textMesh.SetText(GetStrengthenNeedTitaniumCount(invenStrengthenEquipSlot.invenItem.enchantCount).ToString());
		txtNeedTitaniumCount.UpdateAnimationRecursively();
	}

	public void SetOnItemSlot(uint itemID_, int upgradeLevel_)
	{
	}

	private void StrengthenResult(uint itemID, int upgradeLevel)
	{
		BF2TableElementEquip eLEMENT_EQUIP = BF2Table.shared.GetElement_EQUIP(itemID);
		if (eLEMENT_EQUIP != null && eLEMENT_EQUIP.ItemInfo != null)
		{
			strengthenFishingPoleTotalNumber = 0;
		}
	}

	/// <summary>
	/// strengthenLevel is used directly as an index into the table's datas, and the cost is that
	/// entry's iMax. Callers pass the slotted item's enchantCount, which placement and refresh
	/// reject at 15 and above.
	/// </summary>
	public int GetStrengthenNeedTitaniumCount(int strengthenLevel)
	{
		return (BF2Table.shared.GetElement_DATA(603000140u).datas[strengthenLevel] as TableElementDataRangeInt).iMax;
	}

	/// <summary>
	/// Returns the ability table for a pole or a reel, and null for any other equipment sub-type.
	/// </summary>
	private BF2TableElementData GetStrengthenAbilityTable(BF2TableElementEquip tableEquip)
	{
		BF2TableElementData result = null;
		if (tableEquip.GetEquipSub() == enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE)
		{
			result = BF2Table.shared.GetElement_DATA(603000110u);
		}
		else if (tableEquip.GetEquipSub() == enTABLE_EQUIP_SUB.EQUIP_REEL)
		{
			result = BF2Table.shared.GetElement_DATA(603000120u);
		}
		return result;
	}

	/// <summary>
	/// Called on release. It acts only when the touch lies in StrengthenEquipAreaRect and the
	/// item's equip table entry exists. It returns true only when an item was actually placed in a
	/// slot.
	/// </summary>
	public bool UpStrengthenItem_OnPage(InventoryItemSlot itemSlot, BF2Touch touch)
	{
		if (itemSlot == null)
		{
			return false;
		}
		if (itemSlot.invenItem == null)
		{
			return false;
		}
		if (StrengthenEquipAreaRect.PtInRect(touch.GetLTScreenPositionRate()))
		{
			BF2TableElementEquip eLEMENT_EQUIP = BF2Table.shared.GetElement_EQUIP(itemSlot.invenItem.id);
			if (eLEMENT_EQUIP == null)
			{
				return false;
			}
			if (eLEMENT_EQUIP.GetEquipSub() == enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE || eLEMENT_EQUIP.GetEquipSub() == enTABLE_EQUIP_SUB.EQUIP_REEL)
			{
				// Spendable poles or reels are refused with a dialog and never reach the slot.
				if (eLEMENT_EQUIP.ItemInfo.IsSpendAble)
				{
					GUIGlobalDialog.Create_Confirm(null).Show(405060210u);
					return false;
				}
				strengthenFishingPoleTotalNumber = itemSlot.invenItem.enchantCount;
				// Items at +15 or higher cannot be upgraded. The count goes back to the slotted item's
				// level, so the feather rules and the odds display do not use the rejected item's level.
				if (strengthenFishingPoleTotalNumber >= 15)
				{
					GUIGlobalDialog.Create_Confirm(null).Show(405060130u);
					strengthenFishingPoleTotalNumber = IsEmptyStrengthenEquipSlot() ? 0 : invenStrengthenEquipSlot.invenItem.enchantCount;
					return false;
				}
				// Placement comes after the level check, so a refused item leaves the previously
				// slotted item untouched.
				OnStrengthenSlotInvenItem(ref invenStrengthenEquipSlot, itemSlot.invenItem, new Vector2(-278f, -108f));
				SetEquipPlusNumber(strengthenFishingPoleTotalNumber);
				// With no titanium, the icon and cost text stay as they were.
				// RefreshStrengthenItems is what hides them.
				if (UserProfileInfo.shared.GetTitanium() > 0)
				{
					sprTitaniumImage.Active();
					SetTitaniumNeedNumber();
				}
				// The feather check must run before featherBonus is read. For example, a 505020020
				// feather in the slot followed by a +12 pole is cleared here, so the bonus passed
				// on is 0, not 30.
				StrengthenFeatherCheck();
				int featherBonus = 0;
				if (invenLuckyFeatherSlot != null && invenLuckyFeatherSlot.GetID() == 505020020u)
				{
					featherBonus = 30;
				}
				tableEleStrengthenData = GetStrengthenAbilityTable(eLEMENT_EQUIP);
				GUIStrengthenMainFrame.shared.ShowStrengthenEquipPole(eLEMENT_EQUIP.GetEquipSub(), strengthenFishingPoleTotalNumber, tableEleStrengthenData, featherBonus);
				SESoundManager.shared.PlayClip(enSoundType.GUI, 35);
				return true;
			}
			// Feather permission uses the current level. With the equip slot empty (level 0), the
			// 505020010 feather is refused and 505020020 is accepted.
			if (eLEMENT_EQUIP.GetEquipSub() == enTABLE_EQUIP_SUB.LUCKY_FEATHER && StrengthenFeatherPermission(itemSlot.invenItem))
			{
				OnStrengthenSlotInvenItem(ref invenLuckyFeatherSlot, itemSlot.invenItem, new Vector2(-90f, -108f));
				// Only the 505020020 feather adds the 30 bonus, and only when equipment is already
				// slotted to show odds for.
				if (invenStrengthenEquipSlot != null && invenStrengthenEquipSlot.GetID() > 0u && eLEMENT_EQUIP.UIID == 505020020u)
				{
					GUIStrengthenMainFrame.shared.PlusFeatherStrengthenPersent(strengthenFishingPoleTotalNumber, 30);
				}
				SESoundManager.shared.PlayClip(enSoundType.GUI, 35);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// invenSlot is passed by ref so the field is created on first use. Later calls reuse the same
	/// object through Clear and Set, then place the icon at the given panel position.
	/// </summary>
	private void OnStrengthenSlotInvenItem(ref InventoryItemSlot invenSlot, UserInvenItem invenItem, Vector2 vecStrengthenSlotPosition)
	{
		if (invenSlot == null)
		{
			invenSlot = new InventoryItemSlot(invenItem);
		}
		else
		{
			invenSlot.Clear();
			invenSlot.Set(invenItem);
		}
		invenSlot.sprIcon.SetScale(GUIInventory_Tabs.IconScale);
		invenSlot.sprIcon.SetPosition(vecStrengthenSlotPosition);
		invenSlot.sprIcon.UpdateAnimationRecursively();
	}

	private bool StrengthenFeatherPermission(UserInvenItem invenItem_)
	{
		return StrengthenFeatherPermission(invenItem_, true);
	}

	/// <summary>
	/// Rules: 505020010 is refused while the level is 0–9, and 505020020 is refused at level 10 or
	/// more. Any other feather ID passes. bShowMessage is false during refresh so refused feathers
	/// are dropped without a dialog.
	/// </summary>
	private bool StrengthenFeatherPermission(UserInvenItem invenItem, bool bShowMessage)
	{
		if (strengthenFishingPoleTotalNumber < 10 && strengthenFishingPoleTotalNumber >= 0 && invenItem.GetID() == 505020010u)
		{
			if (bShowMessage)
			{
				GUIGlobalDialog.Create_Confirm(null).Show(405060180u);
			}
			return false;
		}
		if (strengthenFishingPoleTotalNumber >= 10 && invenItem.GetID() == 505020020u)
		{
			if (bShowMessage)
			{
				GUIGlobalDialog.Create_Confirm(null).Show(405060170u);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Applies the same two level rules as StrengthenFeatherPermission silently to the feather
	/// already in the slot. The two methods need to change together.
	/// </summary>
	private void StrengthenFeatherCheck()
	{
		if (invenLuckyFeatherSlot != null)
		{
			if (strengthenFishingPoleTotalNumber < 10 && strengthenFishingPoleTotalNumber >= 0 && invenLuckyFeatherSlot.GetID() == 505020010u)
			{
				invenLuckyFeatherSlot.Clear();
			}
			else if (strengthenFishingPoleTotalNumber >= 10 && invenLuckyFeatherSlot.GetID() == 505020020u)
			{
				invenLuckyFeatherSlot.Clear();
			}
		}
	}

	/// <summary>
	/// Runs when a picked-up slot item is released over the inventory grid. The ID match decides
	/// which slot is emptied. It returns true whenever a drag was active, even if neither slot
	/// matched, and always ends the drag.
	/// </summary>
	private bool CheckOnSlotItemRelease()
	{
		if (takeItemSlot != null && takeItemSlot.GetID() > 0u)
		{
			if (invenStrengthenEquipSlot != null && takeItemSlot.GetID() == invenStrengthenEquipSlot.GetID())
			{
				// Emptying the equip slot resets the level, the ability table and the odds
				// display. SetTitaniumNeedNumber then hides the cost text because the slot is now
				// empty.
				invenStrengthenEquipSlot.Clear();
				strengthenFishingPoleTotalNumber = 0;
				tableEleStrengthenData = null;
				GUIStrengthenMainFrame.shared.HideStrengthenEquipPole();
				SESoundManager.shared.PlayClip(enSoundType.GUI, 35);
				if (txtInvenStrengthenEquipSlot != null)
				{
					txtInvenStrengthenEquipSlot.InActive();
				}
				SetTitaniumNeedNumber();
			}
			else if (invenLuckyFeatherSlot != null && takeItemSlot.GetID() == invenLuckyFeatherSlot.GetID())
			{
				invenLuckyFeatherSlot.Clear();
				if (invenStrengthenEquipSlot != null && invenStrengthenEquipSlot.GetID() > 0u)
				{
					// Removing the feather recomputes the odds with a bonus of 0 for the equipment
					// still slotted.
					GUIStrengthenMainFrame.shared.PlusFeatherStrengthenPersent(strengthenFishingPoleTotalNumber, 0);
				}
				SESoundManager.shared.PlayClip(enSoundType.GUI, 35);
			}
			takeItemSlot.Clear();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies the slot's item into takeItemSlot rather than moving it. The icon is enlarged by
	/// IconTakeScale and tinted grey and semi-transparent while dragged.
	/// </summary>
	private void SetTakeItemSlot(InventoryItemSlot itemSlot, BF2Touch touch)
	{
		if (itemSlot != null && itemSlot.GetID() > 0u)
		{
			takeItemSlot.Set(itemSlot.invenItem);
			SetTakeItemPosition(touch);
			takeItemSlot.sprIcon.SetScale(GUIInventory_Tabs.IconScale * GUIInventory_Tabs.IconTakeScale, GUIInventory_Tabs.IconScale * GUIInventory_Tabs.IconTakeScale);
			takeItemSlot.sprIcon.SetColor(new Color(0.8f, 0.8f, 0.8f, 0.9f));
			takeItemSlot.sprIcon.UpdateAnimationRecursively();
			SESoundManager.shared.PlayClip(enSoundType.GUI, 28);
		}
	}

	/// <summary>
	/// Shifts the left-top based touch position by (480, 320) to get sprite coordinates; for
	/// example, a touch at (500, 400) places the icon at (20, 80).
	/// </summary>
	private void SetTakeItemPosition(BF2Touch touch)
	{
		if (takeItemSlot.GetID() > 0u && takeItemSlot.sprIcon != null)
		{
			Vector2 lTScreenPositionRate = touch.GetLTScreenPositionRate();
			lTScreenPositionRate.x -= 480f;
			lTScreenPositionRate.y -= 320f;
			takeItemSlot.sprIcon.SetPosition(lTScreenPositionRate);
		}
	}

	/// <summary>
	/// A filled slot starts a drag, while an empty slot offers a Yes/No dialog that opens the
	/// matching shop category. The titanium slot only reacts when the player has none. Any hit
	/// returns true so TouchBegin does not pass the touch to the base drag.
	/// </summary>
	private bool CheckOnSlotItem(BF2Touch touch)
	{
		if (StrengthenEquipSlotRect.PtInRect(touch.GetLTScreenPositionRate()))
		{
			if (invenStrengthenEquipSlot == null || invenStrengthenEquipSlot.GetID() <= 0u)
			{
				GUIGlobalDialog.Create_YesNo(deleOpenCategoryEquip, null).Show(405070125u);
			}
			else
			{
				SetTakeItemSlot(invenStrengthenEquipSlot, touch);
			}
			return true;
		}
		if (StrengthenTitaniumSlotRect.PtInRect(touch.GetLTScreenPositionRate()))
		{
			if (UserProfileInfo.shared.GetTitanium() <= 0)
			{
				GUIGlobalDialog.Create_YesNo(deleOpenCategoryTitanium, null).Show(405070120u);
			}
			return true;
		}
		if (StrengthenLuckyFeatherSlotRect.PtInRect(touch.GetLTScreenPositionRate()))
		{
			if (invenLuckyFeatherSlot == null || invenLuckyFeatherSlot.GetID() <= 0u)
			{
				GUIGlobalDialog.Create_YesNo(deleOpenCategoryFeather, null).Show(405070130u);
			}
			else
			{
				SetTakeItemSlot(invenLuckyFeatherSlot, touch);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hides the stage map, the strengthen panel and any tutorial guidance while the shop is open.
	/// OnExitCategoryUI, registered here as the exit callback, undoes each step.
	/// </summary>
	private MainShopCategoryUI OpenCategoryProcess()
	{
		MainShopCategoryUI result = MainShopCategoryUI.CreateCategoryUIAll(OnExitCategoryUI);
		result.SetCategoryOptionAll();
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(false);
		GUIStrengthenMainFrame.shared.GetParentPanel().InActive();
		if (GUIStrengthenMainFrame.shared.bTutorialMode)
		{
			GUIStrengthenMainFrame.shared.strengthenTutorial.HideStrengthenROBOT();
			if (GUIStrengthen_TutorialState_Base.enStateType == TUTORIAL_STRENGTHEN_STATE.EXPLAIN)
			{
				(StrengthenTutorial.shared.GetGUIStrengthen_TutorialState_Base() as GUIStrengthen_TutorialState_ExplainStart).HideAniDragAndDropItem();
			}
		}
		return result;
	}

	/// <summary>
	/// Yes handlers for the empty-slot dialogs. Each opens the shop on a different tab and
	/// sub-category and returns true.
	/// </summary>
	private bool deleOpenCategoryEquip()
	{
		MainShopCategoryUI mainShopCategoryUI = OpenCategoryProcess();
		mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.ITEM;
		mainShopCategoryUI.OnSubItemFishingPole();
		return true;
	}

	public bool deleOpenCategoryTitanium()
	{
		MainShopCategoryUI mainShopCategoryUI = OpenCategoryProcess();
		mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
		mainShopCategoryUI.OnSubTitanium();
		return true;
	}

	private bool deleOpenCategoryFeather()
	{
		MainShopCategoryUI mainShopCategoryUI = OpenCategoryProcess();
		mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.MAP;
		mainShopCategoryUI.OnSubFeather();
		return true;
	}

	/// <summary>
	/// Restores what OpenCategoryProcess hid. It then refreshes coin, titanium and both slots,
	/// since a purchase may have changed item counts.
	/// </summary>
	public void OnExitCategoryUI(bool buyItem)
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.gameObject.SetActive(true);
		GUIStrengthenMainFrame.shared.GetParentPanel().Active();
		if (GUIStrengthenMainFrame.shared.bTutorialMode)
		{
			GUIStrengthenMainFrame.shared.strengthenTutorial.ShowStrengthenROBOT();
			if (GUIStrengthen_TutorialState_Base.enStateType == TUTORIAL_STRENGTHEN_STATE.EXPLAIN)
			{
				(StrengthenTutorial.shared.GetGUIStrengthen_TutorialState_Base() as GUIStrengthen_TutorialState_ExplainStart).ShowAniDragAndDropItem();
			}
		}
		GUIStrengthenMainFrame.shared.SetRefreshInventoryCoin();
		GUIStrengthenMainFrame.shared.SetRefreshInventoryTitanium();
		RefreshStrengthenItems();
	}

	/// <summary>
	/// Opens the bank tab without hiding the stage; the main frame's deleBuyTab_InStrengthen
	/// delegate handles the exit. The tutorial guidance is hidden the same way as in
	/// OpenCategoryProcess.
	/// </summary>
	public override bool OnOpenCoinShopOK_BuyTab()
	{
		MainShopCategoryUI mainShopCategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(BuyTabCoinChargeResult, SHOP_TAB_INDEX.BANK);
		mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.BANK;
		mainShopCategoryUI.AddDelegateExitProcess(GUIStrengthenMainFrame.shared.deleBuyTab_InStrengthen);
		RefreshStrengthenItems();
		if (GUIStrengthenMainFrame.shared.bTutorialMode)
		{
			GUIStrengthenMainFrame.shared.strengthenTutorial.HideStrengthenROBOT();
			if (GUIStrengthen_TutorialState_Base.enStateType == TUTORIAL_STRENGTHEN_STATE.EXPLAIN)
			{
				(StrengthenTutorial.shared.GetGUIStrengthen_TutorialState_Base() as GUIStrengthen_TutorialState_ExplainStart).HideAniDragAndDropItem();
			}
		}
		return true;
	}

	private bool ExceptionCheckSlotItem(int slotIndex)
	{
		return true;
	}

	/// <summary>
	/// The order matters. During strengthening, every touch is swallowed; while a success or
	/// failure popup exists, it returns false; then the main frame gets the touch, then the
	/// strengthen slots, then the base inventory. Every path except the popup case returns true.
	/// </summary>
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (GUIStrengthenMainFrame.shared.IsStrengthenState())
		{
			return true;
		}
		if (GUISuccessStrengthen.shared != null)
		{
			return false;
		}
		if (GUIFailedStrengthen.shared != null)
		{
			return false;
		}
		if (GUIStrengthenMainFrame.shared.TouchProcess(vLTPos, touch))
		{
			bStrengthenUITouchProcess = true;
			return true;
		}
		if (CheckOnSlotItem(touch))
		{
			bStrengthenUITouchProcess = false;
			return true;
		}
		bStrengthenUITouchProcess = false;
		base.TouchBegin(vLTPos, touch);
		return true;
	}

	public override void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if (bStrengthenUITouchProcess)
		{
			return;
		}
		// SetTakeItemPosition ignores an empty takeItemSlot, so this only moves an icon during a
		// slot drag.
		if (takeItemSlot != null)
		{
			SetTakeItemPosition(touch);
		}
		base.TouchMove(vLTPos, touch);
	}

	public override void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if (bStrengthenUITouchProcess)
		{
			return;
		}
		// If no slot drag was active, CheckOnSlotItemRelease returns false and the release goes on
		// to the grid handling below.
		if (InventorySlotRect.PtInRect(touch.GetLTScreenPositionRate()) && CheckOnSlotItemRelease())
		{
			return;
		}
		// Dropping a slot item anywhere else ends the drag, and the item stays in its strengthen
		// slot.
		if (takeItemSlot != null)
		{
			takeItemSlot.Clear();
		}
		SERect cellRect = new SERect();
		bool itemMoved = false;
		bool releasedOnCell = false;
		// Grid cells are 72×72 in four columns starting at (521, 173); for example, index 5 is
		// column 1, row 1, the cell at (593, 245).
		for (int i = 0; i < currentActiveTab.invenSlots.Length; i++)
		{
			cellRect.Set(521f + (float)(i % 4) * 72f, 173f + (float)(i / 4) * 72f, 72f, 72f);
			if (cellRect.PtInRect(touch.GetLTScreenPositionRate()))
			{
				// Releasing on the item's own cell just deselects it.
				if (IsEqualSelectedItem(i))
				{
					GUIInventory_Tabs.ClearActiveItem();
				}
				else if (!ExceptionCheckSlotItem(i))
				{
					if (!GatheringItem(i))
					{
						SwapItem(i);
					}
					itemMoved = true;
				}
				releasedOnCell = true;
				break;
			}
		}
		// A release outside every cell tries to put the base class's dragged item into a
		// strengthen slot. UpStrengthenItem_OnPage itself rejects null items and positions outside
		// the equip area.
		if (!releasedOnCell)
		{
			UpStrengthenItem_OnPage(GUIInventory_Tabs.Take_Item, touch);
		}
		GUIInventory_Tabs.ClearActiveItem();
		// The move sound plays only if it is not already playing, which avoids overlapping clips.
		if (itemMoved && InputControl.shared.bTouchProcessing)
		{
			SESoundInfo soundInfo = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, 35);
			if (!SESoundManager.shared.isPlaying(soundInfo))
			{
				SESoundManager.shared.PlayClip(soundInfo);
			}
		}
	}

	/// <summary>
	/// Re-reads the slotted items by realTab and realSlot, because the slot copies can be stale
	/// after a shop visit or an upgrade.
	/// </summary>
	public void RefreshStrengthenItems()
	{
		UserInvenItem userInvenItem = null;
		if (invenStrengthenEquipSlot != null && invenStrengthenEquipSlot.GetID() > 0u)
		{
			userInvenItem = UserInventoryInfo.shared.GetInvenInfoItem(invenStrengthenEquipSlot.invenItem.realTab, invenStrengthenEquipSlot.invenItem.realSlot);
			strengthenFishingPoleTotalNumber = userInvenItem.enchantCount;
			// A stored level of 15 or more empties the equip slot and hides the odds and the "+N"
			// text, matching the limit used on placement.
			if (strengthenFishingPoleTotalNumber >= 15)
			{
				invenStrengthenEquipSlot.Clear();
				strengthenFishingPoleTotalNumber = 0;
				GUIStrengthenMainFrame.shared.HideStrengthenEquipPole();
				if (txtInvenStrengthenEquipSlot != null)
				{
					txtInvenStrengthenEquipSlot.InActive();
				}
			}
			else
			{
				OnStrengthenSlotInvenItem(ref invenStrengthenEquipSlot, userInvenItem, new Vector2(-278f, -108f));
				SetEquipPlusNumber(strengthenFishingPoleTotalNumber);
				// The feather check runs before the bonus is read, for the same reason as in
				// UpStrengthenItem_OnPage.
				StrengthenFeatherCheck();
				int featherBonus = 0;
				if (invenLuckyFeatherSlot != null && invenLuckyFeatherSlot.GetID() == 505020020u)
				{
					featherBonus = 30;
				}
				BF2TableElementEquip eLEMENT_EQUIP = BF2Table.shared.GetElement_EQUIP(userInvenItem.id);
				BF2TableElementData strengthenAbilityTable = GetStrengthenAbilityTable(eLEMENT_EQUIP);
				GUIStrengthenMainFrame.shared.ShowStrengthenEquipPole(eLEMENT_EQUIP.GetEquipSub(), strengthenFishingPoleTotalNumber, strengthenAbilityTable, featherBonus);
			}
		}
		// The titanium icon and cost are shown only when the player has titanium, and both are
		// hidden otherwise.
		if (UserProfileInfo.shared.GetTitanium() > 0)
		{
			sprTitaniumImage.Active();
			SetTitaniumNeedNumber();
		}
		else
		{
			if (sprTitaniumImage != null)
			{
				sprTitaniumImage.InActive();
			}
			if (txtNeedTitaniumCount != null)
			{
				txtNeedTitaniumCount.InActive();
			}
		}
		if (invenLuckyFeatherSlot != null && invenLuckyFeatherSlot.GetID() > 0u)
		{
			userInvenItem = UserInventoryInfo.shared.GetInvenInfoItem(invenLuckyFeatherSlot.invenItem.realTab, invenLuckyFeatherSlot.invenItem.realSlot);
			// A feather whose count has dropped to 0, or that the refreshed level no longer
			// allows, is removed, and the odds are redrawn with a bonus of 0.
			if (userInvenItem.Count > 0)
			{
				if (StrengthenFeatherPermission(userInvenItem, false))
				{
					OnStrengthenSlotInvenItem(ref invenLuckyFeatherSlot, userInvenItem, new Vector2(-90f, -108f));
				}
				else
				{
					invenLuckyFeatherSlot.Clear();
					if (invenStrengthenEquipSlot != null && invenStrengthenEquipSlot.GetID() > 0u)
					{
						GUIStrengthenMainFrame.shared.PlusFeatherStrengthenPersent(strengthenFishingPoleTotalNumber, 0);
					}
				}
			}
			else
			{
				invenLuckyFeatherSlot.Clear();
				if (invenStrengthenEquipSlot != null && invenStrengthenEquipSlot.GetID() > 0u)
				{
					GUIStrengthenMainFrame.shared.PlusFeatherStrengthenPersent(strengthenFishingPoleTotalNumber, 0);
				}
			}
		}
	}
}
