/*
 * Runs a four-tab inventory panel. It builds the tab sprites, keeps one GUIInventory_Tab for the
 * tab on screen, and routes touches registered with InputControl under key -69980 to tab
 * switching, item selection, dragging, description scrolling, use and sell. Touching a slot copies
 * it into Take_Item, the dragged icon, and makes it Selected_Item, which brings up a cursor, the
 * use button and a masked description text. TouchMove then either drags the icon or scrolls the
 * text. TouchEnd resolves the drop onto a slot, a character equip spot, a tab or the sell button.
 * Most state is static and reached through `shared`, SetActiveTab rebuilds the slot view and equip
 * markers after inventory changes, and Clear must run to unregister the touch handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIInventory_Tabs
{
    /// <summary>
    /// Set to the newest instance by the constructor and reset to null by Clear; static members
    /// such as IsActiveItemUse and SetActiveItem call through it, so they need a live instance.
    /// </summary>
    public static GUIInventory_Tabs shared = null;

    /// <summary>
    /// Parent panel for every sprite this class creates; SetActiveTab logs an error and stops
    /// building the tab view when it is null.
    /// </summary>
    public static PlayObjectPanel playObjectTabBasePanel = null;
    /// <summary>
    /// While an item is dragged its icon is scaled by IconScale * IconTakeScale, 0.6 * 0.9 = 0.54;
    /// ProcessSellButtonDrop also hands IconScale to GUIInventory.GoToGarbage_Ani.
    /// </summary>
    public static float IconScale = 0.6f;

    public static float IconTakeScale = 0.9f;

    /// <summary>
    /// Selection cursor, frame 15 of the inventory sprite file; it is created lazily and destroyed
    /// rather than hidden, so each new instance starts at its default position until SetPosition is
    /// called.
    /// </summary>
    private static SpritePlay selectedIcon = null;
    /// <summary>
    /// One marker per enTABLE_EQUIP_SUB value. Callers find the index either by walking
    /// Enum.GetValues or the keys of GetEquipInvenItems(), while SetActiveImageIcons counts only
    /// non-null dictionary entries.
    /// </summary>
    private static SpritePlay[] equipIcons = new SpritePlay[Enum.GetValues(typeof(enTABLE_EQUIP_SUB)).Length];

    /// <summary>
    /// Screen rectangle around the tab strip, tested against the left-top touch position by
    /// IsMoveTabArea.
    /// </summary>
    private static SERect tabsAreaRect;
    public List<InventorySpriteTab> listSprInventoryTabs = new List<InventorySpriteTab>();
    /// <summary>
    /// Stays -1 until the constructor's SetActiveTab(0); compared with each inventory item's
    /// realTab to decide which items belong to the tab on screen.
    /// </summary>
    protected sbyte currentActiveTabIndex = -1;
    private sbyte currentPushingTabIndex = -1;
    protected GUIInventory_Tab currentActiveTab;

    /// <summary>
    /// The item being dragged. GetID() &gt; 0 together with a non-null sprIcon means a drag is in
    /// progress, and ClearActiveItem empties it.
    /// </summary>
    public static InventoryItemSlot Take_Item = null;
    /// <summary>
    /// Holds a reference to the touched slot object of the current tab, not a copy; the use button
    /// and the throw dialog act on its invenItem.
    /// </summary>
    public static InventoryItemSlot Selected_Item = null;
    private static SETextMesh_Play txtItemNotice = null;
    /// <summary>
    /// Resting position of the description text and the upper bound of its scroll in TouchMove.
    /// </summary>
    private static Vector2 vNoticePos = new Vector2(18f, 74f);

    private static SpritePlay useButton;
    private AnimationPlay sellButton;

    private static SpritePlay sprMaskTop;
    private static SpritePlay sprMaskBottom;

    /// <summary>
    /// Scroll state: TouchBegin records the finger Y and the text Y when a touch lands in the
    /// description area, and TouchMove offsets the text from these.
    /// </summary>
    private static bool bScrolling = false;
    private static float fScrollingTouchPosY;
    private static float fScrollingY;

    /// <summary>
    /// Set just before each sale request and read later by the server callback, so it always
    /// reflects the most recent sale.
    /// </summary>
    public static bool bSell_RewardCoinItem = false;

    /// <summary>
    /// Only the first dimension of invenTabs is read, as the tab count, and tabBought has four
    /// entries, so that count must not exceed four.
    /// </summary>
    public GUIInventory_Tabs(PlayObjectPanel parentBase, UserInvenItem[,] invenTabs, bool buyTab2, bool buyTab3, bool buyTab4)
    {
        shared = this;
        playObjectTabBasePanel = parentBase;
        tabsAreaRect.SetRect(545f, 104f, 843f, 152f);

        // The first tab is always treated as bought; the others come from the purchase flags
        // passed in.
        bool[] tabBought = new bool[] { true, buyTab2, buyTab3, buyTab4 };
        float tabStartX = 52f;
        float tabPosY = -202f;
        float tabGapX = 74f;
        InventorySpriteTab spriteTab = null;
        // Tab i is placed at x = 52 + 74 * i, giving 52, 126, 200 and 274 for four tabs, all at y
        // -202.
        for (int i = 0; i < invenTabs.GetLength(0); i++)
        {
            spriteTab = new InventorySpriteTab();
            spriteTab.SetInit(playObjectTabBasePanel, tabBought[i], i == 0 ? INVENTORY_TAB_STATE.IDX_ACTIVE : INVENTORY_TAB_STATE.IDX_NOT);
            spriteTab.spriteTab.SetPosition(new Vector2(i * tabGapX + tabStartX, tabPosY));
            listSprInventoryTabs.Add(spriteTab);
        }

        // Both static slots are created before SetActiveTab, which calls Take_Item.Clear and may
        // clear Selected_Item.
        Selected_Item = new InventoryItemSlot();
        Take_Item = new InventoryItemSlot();

        // The use button starts hidden; SetActiveItem shows it only for items that IsActiveItemUse
        // allows.
        useButton = GUIHelperClass.CreateButton(playObjectTabBasePanel, enGUI_GLOBAL_DIALOG_BTN.YES, 401010070);
        useButton.SetScale(0.5f, 0.5f);
        useButton.GetTextMesh_Play().SetScale(1.2f);
        useButton.SetPosition(66f, 202f);
        useButton.InActive();

        // Must run after Take_Item and useButton exist, because it clears the first and may hide
        // the second.
        SetActiveTab(0);

        sellButton = AnimationPlay.CreateAnimationPlay(playObjectTabBasePanel, BF2FilePath.BUILTIN_INVENTORY + "CHARACTER_INVENTORY.ANI", 0);
        sellButton.SetPosition(400f, 194f);
        // The sell button is hidden while the strengthen frame is open, matching IsActiveItemSell.
        if (!IsActiveItemSell())
        {
            sellButton.InActive();
        }

        // Clear removes these handlers using the same key, -69980.
        InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, -69980);
    }

    public sbyte GetCurrentActiveTabIndex()
    {
        return currentActiveTabIndex;
    }
    public List<InventorySpriteTab> GetListSprInventoryTabs()
    {
        return listSprInventoryTabs;
    }

    /// <summary>
    /// Hiding destroys the cursor, so a later show builds a fresh sprite without restoring any
    /// position.
    /// </summary>
    public void ShowSelectedIcon(bool show)
    {
        if (show)
        {
            if (selectedIcon == null)
            {
                selectedIcon = SpritePlay.CreateSpritePlay(playObjectTabBasePanel, BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, 15);
            }
            selectedIcon.Active();
        }
        else
        {
            if (selectedIcon != null)
            {
                selectedIcon.Destroy();
                selectedIcon = null;
            }
        }
    }

    /// <summary>
    /// Drops the cursor and the marker of equipType. The index is that type's position in
    /// Enum.GetValues, and nothing is destroyed when no marker exists at that index.
    /// </summary>
    public void Clear_ActiveCursor_EquipCursor(enTABLE_EQUIP_SUB equipType, int tab, int slot)
    {
        if (selectedIcon != null)
        {
            selectedIcon.Destroy();
            selectedIcon = null;
        }
        int i = 0;
        foreach (enTABLE_EQUIP_SUB key in Enum.GetValues(typeof(enTABLE_EQUIP_SUB)))
        {
            if (equipType == key)
            {
                if (equipIcons[i] != null)
                {
                    equipIcons[i].Destroy();
                    equipIcons[i] = null;
                }
                break;
            }
            ++i;
        }
    }

    /// <summary>
    /// Returns false while the strengthen frame is open. In a stage scene outside a minigame it
    /// returns true for any item. Otherwise it returns true only for the ids listed in
    /// bIsOpenItemList.
    /// </summary>
    private static bool IsActiveItemUse(InventoryItemSlot itemSlot)
    {
        if (GUIStrengthenMainFrame.shared != null)
        {
            return false;
        }

        if (BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE))
        {
            if (StageManager.shared.bMinigame)
            {
                // continue to end 
            }
            else
            {
                return true;
            }
        }

        if (shared.bIsOpenItemList(itemSlot.GetID()))
        {
            return true;
        }

        return false;
    }

    private bool IsActiveItemSell()
    {
        if (GUIStrengthenMainFrame.shared != null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// With bIsItem false only the item data is copied into Take_Item. TouchBegin passes GetID() !=
    /// 0 and calls this only for ids above zero, so that path always takes the full branch.
    /// </summary>
    public static void SetActiveItem(bool bIsItem, InventoryItemSlot itemSlot, BF2Touch touch)
    {
        Take_Item.Set(itemSlot.invenItem);

        if (bIsItem)
        {
            SetTakeItemPosition(touch);
            // The dragged copy is drawn at 0.54 scale with a grey, slightly transparent tint.
            Take_Item.sprIcon.SetScale(IconScale * IconTakeScale, IconScale * IconTakeScale);
            Take_Item.sprIcon.SetColor(new UnityEngine.Color(0.8f, 0.8f, 0.8f, 0.9f));
            Take_Item.sprIcon.UpdateAnimationRecursively();
            if (selectedIcon == null)
            {
                selectedIcon = SpritePlay.CreateSpritePlay(playObjectTabBasePanel, BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, 15);
            }
            selectedIcon.Active();
            // The cursor is placed over the touched slot, not over the finger.
            selectedIcon.SetPosition(itemSlot.sprIcon.GetPosition());
            selectedIcon.UpdateAnimationRecursively();
            if (IsActiveItemUse(itemSlot))
            {
                useButton.Active();
            }
            else
            {
                useButton.InActive();
            }

            Selected_Item = itemSlot;
            // The description is rebuilt only when the table entry has ItemInfo; otherwise the
            // previous text and masks stay as they were.
            BF2TableElement tableEle = BF2Table.shared.GetElement(itemSlot.GetID());
            if (tableEle != null && tableEle.ItemInfo != null)
            {
                // The previous description and both masks are destroyed first, so only one set
                // exists at a time.
                if (txtItemNotice != null)
                {
                    txtItemNotice.Destroy();
                    txtItemNotice = null;
                }

                if (sprMaskTop != null)
                {
                    sprMaskTop.Destroy();
                    sprMaskTop = null;
                }
                if (sprMaskBottom != null)
                {
                    sprMaskBottom.Destroy();
                    sprMaskBottom = null;
                }

                // A new description always starts unscrolled.
                bScrolling = false;
                fScrollingTouchPosY = 0f;
                fScrollingY = 0f;

                
                // The masks leave a 103-pixel band between them: the top one spans y 0 to 393 and
                // the bottom one starts at y 496, or 411 and 514 when the strengthen frame is
                // open. TouchMove's 101-pixel allowance is measured against this band.
                sprMaskTop = SpritePlay.CreateMask(playObjectTabBasePanel);
                sprMaskTop.SetWorldPosition(0f, 0f);
                if (GUIStrengthenMainFrame.shared != null)  // 강화중창 숨기기 공식
                {
                    sprMaskTop.SetScalePixel(960f, 411f);   // 521(넓이) - 110(use버튼영역)
                }
                else
                {
                    sprMaskTop.SetScalePixel(960f, 393f);   // 503(넓이) - 110(use버튼영역)
                }
                sprMaskTop.UpdateAnimationRecursively();
                
                sprMaskBottom = SpritePlay.CreateMask(playObjectTabBasePanel);
                if (GUIStrengthenMainFrame.shared != null)  // 강화중창 숨기기 공식
                {
                    sprMaskBottom.SetWorldPosition(0f, 514f);   // 521(넓이) - 7(뛰어넘기)
                }
                else
                {
                    sprMaskBottom.SetWorldPosition(0f, 496f);
                }
                sprMaskBottom.SetScalePixel(960f, 400f);
                sprMaskBottom.UpdateAnimationRecursively();
                
                
                txtItemNotice = SETextMesh_Play.CreateTextMeshPlay(playObjectTabBasePanel, tableEle.ItemInfo.EleStrInvenExplain);
                txtItemNotice.SetPosition(vNoticePos);
                txtItemNotice.textMesh.SetZTest();
                // Equipment descriptions may receive format arguments or an extra enchant line
                // before the first update.
                shared.CheckItemNoticeAppendFormat(tableEle, itemSlot.invenItem, txtItemNotice);
                txtItemNotice.UpdateAnimationRecursively();
            }
        }
    }

    /// <summary>
    /// Leaves non-equipment text untouched. A fishing line fills format slot 0 with its break point
    /// count and recovery. A pole or reel with enchantCount above zero rebuilds the text with an
    /// enchant line inserted after the first line.
    /// </summary>
    private void CheckItemNoticeAppendFormat(BF2TableElement table, UserInvenItem invenItem, SETextMesh_Play textMeshPlay)
    {
        if (table.GetElementType() != TABLE_ELEMENT_TYPE.EQUIP)
        {
            return;
        }

        BF2TableElementEquip tableEquip = table as BF2TableElementEquip;
        switch (tableEquip.GetEquipSub())
        {
            case enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE:
                textMeshPlay.textMesh.SetAppendFormatInTable(0, tableEquip.BreakPointCount, tableEquip.BreakPointRecover);
                break;
            case enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE:
                if(invenItem.enchantCount > 0)
                {
                    // Example: lines A, B, C with enchant line E become A, E, B, C, each followed
                    // by a line break, after which Remove trims one trailing character.
                    string[] buff = tableEquip.ItemInfo.EleStrInvenExplain.GetString_Split_LineDelimiter();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(buff[0]);
                    // Enchant level n reads datas[n - 1], so level 1 uses entry 0. The pole text
                    // receives |iMin| and then iMax.
                    TableElementDataRangeInt dataRangeInt = BF2Table.shared.GetElement_DATA(603000110).datas[invenItem.enchantCount - 1] as TableElementDataRangeInt;
                    sb.AppendLine();
                    string enchantString = BF2Table.shared.GetElement_STRING(405040140).AppendFormat(0, Mathf.Abs(dataRangeInt.iMin), dataRangeInt.iMax);
                    enchantString = BF2TableElementString.GetRichColorString(enchantString, BF2Table.shared.GetElement_STRING(405040140).color);
                    sb.AppendLine(enchantString);
                    for (int i=1; i <buff.Length; ++i)
                    {
                        sb.AppendLine(buff[i]);
                    }
                    sb.Remove(sb.Length - 1, 1);
                    textMeshPlay.textMesh.SetText(sb.ToString());
                }
                break;
            case enTABLE_EQUIP_SUB.EQUIP_REEL:
                if (invenItem.enchantCount > 0)
                {
                    string[] buff = tableEquip.ItemInfo.EleStrInvenExplain.GetString_Split_LineDelimiter();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(buff[0]);
                    // The reel text receives the values in the opposite order to the pole, iMax
                    // and then iMin, without taking an absolute value.
                    TableElementDataRangeInt dataRangeInt = BF2Table.shared.GetElement_DATA(603000120).datas[invenItem.enchantCount - 1] as TableElementDataRangeInt;
                    sb.AppendLine();
                    string enchantString = BF2Table.shared.GetElement_STRING(405040150).AppendFormat(0, dataRangeInt.iMax,dataRangeInt.iMin);
                    enchantString = BF2TableElementString.GetRichColorString(enchantString, BF2Table.shared.GetElement_STRING(405040150).color);
                    sb.AppendLine(enchantString);
                    for (int i = 1; i < buff.Length; ++i)
                    {
                        sb.AppendLine(buff[i]);
                    }
                    sb.Remove(sb.Length - 1, 1);
                    textMeshPlay.textMesh.SetText(sb.ToString());
                }
                break;
        }
    }

    /// <summary>
    /// Unequips the character slot of equipType, drops the cursor, and removes the marker at that
    /// type's position in Enum.GetValues.
    /// </summary>
    public virtual void RemoveEquipItemZeroCount(UserInvenItem equipItem, enTABLE_EQUIP_SUB equipType)
    {
        GUIInventory_Char_Base equip = GUIInventory_Character.shared.GetEquipItemTypeFromEnum(equipType);
        if (equip != null)
        {
            equip.SetUnEquip();
        }

        if (selectedIcon != null)
        {
            selectedIcon.Destroy();
            selectedIcon = null;
        }
        int i = 0;
        foreach (enTABLE_EQUIP_SUB key in Enum.GetValues(typeof(enTABLE_EQUIP_SUB)))
        {
            if (equipType == key)
            {
                break;
            }
            ++i;
        }
        if( equipIcons[i] != null )
        {
            equipIcons[i].Destroy();
            equipIcons[i] = null;
        }
    }
    
    /// <summary>
    /// Unknown ids are ignored. At count zero the matching character slot is unequipped and the
    /// cursor dropped; otherwise only the count of the slot at realSlot in the tab on screen is
    /// redrawn.
    /// </summary>
    public virtual void RefreshInventoryItemImageOnly(UserInvenItem invenItem)
    {
        BF2TableElement tableElement = BF2Table.shared.GetElement(invenItem.id);
        if( tableElement == null )
            return;

        if (invenItem.Count == 0)
        {
            GUIInventory_Char_Base equip = GUIInventory_Character.shared.GetEquipItemTypeFromEnum(tableElement.GetEquipSub());
            if (equip != null)
            {
                equip.SetUnEquip();
            }

            if (selectedIcon != null)
            {
                selectedIcon.Destroy();
                selectedIcon = null;
            }
        }
        else
        {
            currentActiveTab.GetInventorySlot(invenItem.realSlot).RefreshCount();
        }
    }

    public void RefreshEquipInventoryItemImage(UserInvenItem equipItem)
    {
        RefreshEquipInventoryItemImage(false, equipItem, enTABLE_EQUIP_SUB.UNKNOWN, null);
    }
    
    /// <summary>
    /// Acts only when releaseInvenItem is non-null. The marker index is tableEquipSub's position
    /// among the keys of GetEquipInvenItems(). Auto-equip shows that marker without positioning it;
    /// any other case removes the marker and unequips the character slot. The cursor is dropped in
    /// both cases.
    /// </summary>
    public virtual void RefreshEquipInventoryItemImage(bool bAutoEquipedInventoryItem, UserInvenItem equipItem, enTABLE_EQUIP_SUB tableEquipSub, UserInvenItem releaseInvenItem)
    {
        if (releaseInvenItem != null)
        {
            int i = 0;
            foreach (enTABLE_EQUIP_SUB key in UserInventoryInfo.shared.GetEquipInvenItems().Keys)
            {
                if (key == tableEquipSub)
                {
                    break;
                }
                ++i;
            }

            if (bAutoEquipedInventoryItem)
            {
                if (equipIcons[i] == null)
                {
                    equipIcons[i] = SpritePlay.CreateSpritePlay(playObjectTabBasePanel, BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, 16);
                }
                equipIcons[i].Active();
            }
            else
            {
                if (equipIcons[i] != null)
                {
                    equipIcons[i].Destroy();
                    equipIcons[i] = null;
                }
                GUIInventory_Char_Base equip = GUIInventory_Character.shared.GetEquipItemTypeFromEnum(tableEquipSub);
                if (equip != null)
                {
                    equip.SetUnEquip();
                }
            }

            if (selectedIcon != null)
            {
                selectedIcon.Destroy();
                selectedIcon = null;
            }
        }
    }

    /// <summary>
    /// Acts only when bDeleteItemImage is true. It drops the cursor, removes the marker found by
    /// key order, then unequips the character slot and tells UserStagePlayingData the item type is
    /// unequipped.
    /// </summary>
    public virtual void RefreshInventoryItemImage(UserInvenItem invenItem, bool bDeleteItemImage)
    {
        if (bDeleteItemImage)
        {
            if (selectedIcon != null)
            {
                selectedIcon.Destroy();
                selectedIcon = null;
            }

            int i = 0;
            BF2TableElement tableElement = BF2Table.shared.GetElement(invenItem.id);
            if( tableElement == null || tableElement.ItemInfo == null )
                return;

            foreach (enTABLE_EQUIP_SUB key in UserInventoryInfo.shared.GetEquipInvenItems().Keys)
            {
                if (key == tableElement.GetEquipSub())
                {
                    break;
                }
                ++i;
            }
            if (equipIcons[i] != null)
            {
                equipIcons[i].Destroy();
                equipIcons[i] = null;
            }
            GUIInventory_Char_Base equip = GUIInventory_Character.shared.GetEquipItemTypeFromEnum(tableElement.GetEquipSub());
            if (equip != null)
            {
                equip.SetUnEquip();
                UserStagePlayingData.shared.SetUnEquipItem(equip.GetInventoryItemType());
            }
        }
    }

    //---------------------------------------
    public static void SetTakeItemPosition(BF2Touch touch)
    {
        // Moves the dragged icon to the finger in left-top screen coordinates; does nothing when
        // no drag is active.
        if (Take_Item.GetID() > 0 && Take_Item.sprIcon != null)
        {
            Vector2 p = touch.GetLTScreenPositionRate();
            Take_Item.sprIcon.SetWorldPosition(p);
        }
    }
    public static void MoveActiveItem(BF2Touch touch)
    {
        SetTakeItemPosition(touch);
    }
    public static bool IsMoveTabArea(BF2Touch touch)
    {
        // True only during a drag whose touch point lies inside the tab strip rectangle.
        if (Take_Item.GetID() > 0 && Take_Item.sprIcon != null)
        {
            if (tabsAreaRect.PtInRect(touch.GetLTScreenPositionRate()))
                return true;
        }
        return false;
    }

    // BF2Touch  DelegateMethod
    public virtual bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Returning false leaves the touch to other handlers. Checks run in this order: pause,
        // description scroll, tabs, use button, slots, sell button, and the first hit returns
        // true.
        if (GUIStagePause.shared != null && GUIStagePause.shared.GetbShow())
        {
            return false;
        }

        // text 스크롤
        Rect rectNoticeBoundary = new Rect();
        // Unity Rect.Set takes x, y, width and height, so the scroll area spans x 525 to 847 and y
        // 388 to 502. Scrolling starts only when a description exists.
        rectNoticeBoundary.Set(525f, 388f, 322f, 114f);
        if (rectNoticeBoundary.Contains(touch.GetLTScreenPositionRate()))
        {
            if (txtItemNotice != null)
            {
                fScrollingTouchPosY = touch.GetLTScreenPositionRate().y;
                fScrollingY = txtItemNotice.GetPosition().y;
                bScrolling = true;
                return true;
            }
        }
        // Any touch outside the description area ends scrolling.
        bScrolling = false;

        // 탭
        SERect touchPosition;
        for (int i = 0; i < listSprInventoryTabs.Count; i++)
        {
            listSprInventoryTabs[i].spriteTab.GetBoundaryRect(out touchPosition);
            if (touchPosition.PtInRect(touch.GetLTScreenPositionRate()))
            {
                SESoundManager.shared.PlayClip(enSoundType.GUI, 28);
                // Touching any locked tab offers to buy the lowest locked one. For example, with
                // the third and fourth tabs locked, touching the fourth sets index 2.
                if (listSprInventoryTabs[i].GetTabState() == INVENTORY_TAB_STATE.IDX_NOT)
                {
                    currentPushingTabIndex = GetLockedMinTabIndex();
                    if (currentPushingTabIndex == -1)
                    {
                        GUIGlobalDialog.Create_Confirm(null).Show(401070040, "nothing tab index...");
                        return false;
                    }

                    BF2TableElement tableElement = BF2Table.shared.GetElement(509000020);
                    BF2TableElementString string401070040 = BF2Table.shared.GetElement_STRING(401070040);

                    // The price is written into format slot 0 of the prompt, and Yes leads to
                    // BuyTabItemOK. Without price data no dialog appears, but the touch is still
                    // consumed.
                    if (tableElement != null && tableElement.ItemInfo != null)
                    {
                        string401070040.SetAppendFormatString(0, tableElement.ItemInfo.BuyPrice);
                        GUIGlobalDialog.Create_YesNo(BuyTabItemOK, null).Show(401070040, string401070040.GetString());
                    }
                }
                else
                {
                    // An unlocked tab simply becomes the shown tab and its slots are rebuilt.
                    SetActiveTab(i);
                }
                return true;
            }
        }

        useButton.GetBoundaryRect(out touchPosition);
        if (touchPosition.PtInRect(touch.GetLTScreenPositionRate()))
        {
            if (Selected_Item != null)
            {
                if (Selected_Item.invenItem != null)
                {
                    // Uses the item most recently touched in the slot grid.
                    UseInventoryItem(Selected_Item.invenItem);
                    return true;
                }
            }
        }

        if (GUIStagePause.shared != null && GUIStagePause.shared.GetbShow())
        {
            return false;
        }

        // Only slots holding an item with an icon can be picked up; a hit starts the drag and
        // selection through SetActiveItem.
        for (int nSlotIndex = 0; nSlotIndex < currentActiveTab.invenSlots.Length; nSlotIndex++)
        {
            if (currentActiveTab.invenSlots[nSlotIndex].GetID() > 0 && currentActiveTab.invenSlots[nSlotIndex].sprIcon != null)
            {
                currentActiveTab.invenSlots[nSlotIndex].sprIcon.GetBoundaryRect(out touchPosition);
                if (touchPosition.PtInRect(touch.GetLTScreenPositionRate()))
                {
                    SESoundManager.shared.PlayClip(enSoundType.GUI, 28);
                    SetActiveItem(currentActiveTab.invenSlots[nSlotIndex].GetID() != 0, currentActiveTab.invenSlots[nSlotIndex], touch);
                    Debug.Log(nSlotIndex);
                    return true;
                }
            }
        }

        // A touch on the sell button is consumed here, but selling happens on release in TouchEnd
        // through ProcessSellButtonDrop.
        if (sellButton != null)
        {
            if (sellButton.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
            {
                return true;
            }
        }

        return false;
    }

    public virtual void TouchMove(Vector2 vLTPos, BF2Touch touch)
    {
        // New text y = starting text y + finger travel, clamped to the range [74 - maxHeight, 74].
        // Example: with a text height of 250, maxHeight is 149; a drag that would put y at -100
        // exceeds it (174 > 149) and is clamped to -75. Text no taller than 101 stays at 74.
        if (bScrolling)
        {
            float touchDiffY = touch.GetLTScreenPositionRate().y - fScrollingTouchPosY;
            float changeScrollingY = fScrollingY + touchDiffY;

            if (changeScrollingY > vNoticePos.y)
            {
                changeScrollingY = vNoticePos.y;
            }
            SERect contentsBoundary;
            txtItemNotice.GetBoundaryRect(out contentsBoundary);
            float maxHeight = contentsBoundary.height - 101f;
            if (maxHeight <= 0f)
            {
                changeScrollingY = vNoticePos.y;
            }
            else if (-(changeScrollingY - vNoticePos.y) > maxHeight)
            {
                changeScrollingY = vNoticePos.y - maxHeight;
            }
            txtItemNotice.SetPosition(vNoticePos.x, changeScrollingY);

            return;
        }
        // Outside scrolling the icon follows the finger. Over an unlocked tab that tab is opened
        // while the drag is kept; over a locked tab the drag is dropped. SetActiveTab runs on
        // every move event spent over a tab.
        MoveActiveItem(touch);
        if (IsMoveTabArea(touch))
        {
            SERect rcTemp;
            int idx = 0;
            foreach (InventorySpriteTab spr in GUIInventory_Tabs.shared.GetListSprInventoryTabs())
            {
                spr.spriteTab.GetBoundaryRect(out rcTemp);
                if (rcTemp.PtInRect(touch.GetLTScreenPositionRate()))
                {
                    if (spr.GetTabState() == INVENTORY_TAB_STATE.IDX_NOT)
                    {
                        ClearActiveItem();
                    }
                    else
                    {
                        GUIInventory_Tabs.shared.SetActiveTab(idx, true);
                    }
                    break;
                }
                ++idx;
            }
        }
    }

    public virtual void TouchEnd(Vector2 vLTPos, BF2Touch touch)
    {
        // Slot i occupies a 72-pixel square at x = 548 + 72 * (i % 4), y = 152 + 72 * (i / 4), a
        // four-column grid. For example, slot 5 sits at column 1, row 1: x 620, y 224.
        bScrolling = false;

        SERect temp = new SERect();

        bool bSound = false;
        bool bSellButtonDrop = false;
        bool bSlotDrop = false;

        for (int i = 0; i < currentActiveTab.invenSlots.Length; ++i)
        {
            temp.Set(548f + (i % 4) * 72f, 152f + (i / 4) * 72f, 72f, 72f);
            if (temp.PtInRect(touch.GetLTScreenPositionRate()))
            {
                bSlotDrop = true;
                // A drop back onto the item's own slot toggles its active state through
                // UserInventoryInfo, unless the character is wearing it. The drag is then ended.
                if (GUIInventory_Tabs.shared.IsEqualSelectedItem(i))
                {
                    if (!GUIInventory_Character.shared.IsEquipItem(currentActiveTab.invenSlots[i]))
                    {
                        bSound = UserInventoryInfo.shared.SetActiveInventoryItem(currentActiveTab.invenSlots[i]);

                        GUIInventory_Tabs.shared.SetActiveImageIcons();

                        // The new cursor is created before the old one is destroyed so it can copy
                        // the old cursor's position.
                        SpritePlay sprTempInventoryItemSelect = selectedIcon;
                        selectedIcon = SpritePlay.CreateSpritePlay(playObjectTabBasePanel, BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, 15);
                        if (sprTempInventoryItemSelect != null)
                        {
                            selectedIcon.SetPosition(sprTempInventoryItemSelect.GetPosition());
                        }
                        selectedIcon.UpdateAnimationRecursively();
                        if (sprTempInventoryItemSelect != null)
                        {
                            sprTempInventoryItemSelect.Destroy();
                            sprTempInventoryItemSelect = null;
                        }
                    }
                    GUIInventory_Tabs.ClearActiveItem();
                }
                else
                {
                    // A drop onto another slot asks UserInventoryInfo to gather the dragged item
                    // into it. SwapItem is reached only when GatheringItem returns false, which
                    // happens only with nothing taken.
                    if (!GUIInventory_Tabs.shared.GatheringItem(i))
                    {
                        GUIInventory_Tabs.shared.SwapItem(i);
                    }

                    bSound = true;
                }
                break;
            }
        }
        // Drops outside the grid go first to the character equip spots, then to the tab strip, and
        // lastly to the sell button.
        if (!bSlotDrop && !GUIInventory_Character.shared.EquipItemProcess(Take_Item, touch))
        {
            bool bTabDrop = false;
            if (IsMoveTabArea(touch))
            {
                int i = 0;
                foreach (InventorySpriteTab spr in GUIInventory_Tabs.shared.GetListSprInventoryTabs())
                {
                    spr.spriteTab.GetBoundaryRect(out temp);
                    // Tabs test intersection with a rectangle around the touch, sized by 3.0, so
                    // the drop is more forgiving than the point tests. Because TouchMove has
                    // already opened the tab under the finger, the item lands in that tab's first
                    // empty slot.
                    if (temp.IntersectionRect(touch.GetLTScreenPositionRateRect(3.0f)))
                    {
                        bSound = true;
                        bTabDrop = true;

                        int slotIndex = GUIInventory_Tabs.shared.GetEmptyInventoryItemIndex();
                        if (slotIndex > -1)
                        {
                            if (!GUIInventory_Tabs.shared.GatheringItem(slotIndex))
                            {
                                GUIInventory_Tabs.shared.SwapItem(slotIndex);
                            }
                        }
                        else
                        {
                            // A full tab leaves the item where it was and plays no drop sound.
                            bSound = false;
                        }
                        
                        break;
                    }
                    ++i;
                }
            }

            if (!bTabDrop)
            {
                bSellButtonDrop = ProcessSellButtonDrop(touch.GetLTScreenPositionRate());
            }
        }
            

        // Take_Item is kept only when the sell dialog opened, because InventoryItemSellOK reads
        // it; every other outcome ends the drag here.
        if (!bSellButtonDrop)
        {
            GUIInventory_Tabs.ClearActiveItem();
        }
            
        // The drop sound is skipped while the same clip is still playing.
        if (bSound && InputControl.shared.bTouchProcessing)
        {
            SESoundInfo sdInfo = SESoundTable.shared.GetSoundInfo(enSoundType.GUI, 35);
            if (!SESoundManager.shared.isPlaying(sdInfo))
            {
                SESoundManager.shared.PlayClip(sdInfo);
            }
        }
    }

    /// <summary>
    /// In a stage outside a minigame: the stage's guide book can be used once per game, equipment
    /// and charms are equipped, and FOOD_USER items are consumed and applied. On the world map a
    /// tournament ticket loses one use. In any scene, the ids in bIsOpenItemList open
    /// GUIInvenTreasureOpening.
    /// </summary>
    protected virtual void UseInventoryItem(UserInvenItem invenItem)
    {
        if (BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE))
        {
            if (StageManager.shared.bMinigame)
            {
                // continue to end 
            }
            else
            {
                BF2TableElementEquip tableEquip = invenItem.GetTableEquip();
                if (tableEquip != null)
                {
                    if (tableEquip.GetEquipSub() == enTABLE_EQUIP_SUB.GUIDE_BOOK)
                    {
                        // Only the guide book assigned to the current stage can be used; any other
                        // one shows a notice instead.
                        if (tableEquip == StageManager.shared.tableStage.GetTableGuideBook())
                        {
                            if (UserStagePlayingData.shared.GetPlayingData().bGuideBook) //이번 게임에서 사용한 상태
                            {
                                GUIGlobalDialog.Create_Confirm(null).Show(401060220);
                            }
                            else if (invenItem != null && invenItem.UseCount(true))
                            {
                                // Rebuilding the current tab shows the reduced count before the
                                // book's effect is applied.
                                SetActiveTab();
                                StageInvenItem.shared.ApplyItem(tableEquip); // guidebook, apply_only
                            }
                        }
                        else
                        {
                            GUIGlobalDialog.Create_Confirm(null).Show(401060260);
                        }
                    }
                    else if (tableEquip.GetKind() == enTABLE_EQUIP_KIND.EQUIP || tableEquip.GetKind() == enTABLE_EQUIP_KIND.CHARM)
                    {
                        GUIInventory_Char_Base equip = GUIInventory_Character.shared.GetEquipItemType(invenItem.id);
                        if (equip != null)
                        {
                            equip.SetEquip(invenItem);
                        }
                    }
                    else if (tableEquip.GetEquipSub() == enTABLE_EQUIP_SUB.FOOD_USER)
                    {
                        // 착용중인 아이템이 없다면 사용 및 착용
                        // 착용중인 아이템이 있다면 사용만
                        
                        uint useItemId = invenItem.id;
                        // Both branches apply the touched item's id, but when a FOOD_USER item is
                        // already equipped the count is taken from that equipped item. The tab is
                        // refreshed afterwards even if nothing was consumed.
                        BF2TableElementEquip nowEquipFoodUserItem = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.FOOD_USER);
                        if (nowEquipFoodUserItem != null)
                        {
                            if (UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.FOOD_USER))
                            {
                                StageInvenItem.shared.ApplyItem(useItemId);
                            }
                        }
                        else
                        {
                            if(UserInventoryInfo.shared.UseItemFoodUserOnly(invenItem))
                            {
                                StageInvenItem.shared.ApplyItem(useItemId);
                            }
                        }
                        SetActiveTab();
                    }
                }
            }
        }
        else if (BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.WORLD_MAP))
        {
            if (invenItem.GetTable().GetElementType() == TABLE_ELEMENT_TYPE.BF_STAGE)
            {
                BF2TableElementStage BF2Stage = invenItem.GetTable() as BF2TableElementStage;

                if (BF2Stage.IsTournamentTicket())
                {
                    invenItem.UseCount(true);
                }
            }
        }

        // Runs after the scene-specific handling; the description is hidden while the opening
        // screen is up.
        if( invenItem != null && bIsOpenItemList(invenItem.id) )
        {
            GUIInvenTreasureOpening.Open(invenItem, null);
            if (txtItemNotice != null)
                txtItemNotice.InActive();
        }
    }
    /// <summary>
    /// Fixed list of six ids for which the opening screen is used and the use button is enabled
    /// outside stages.
    /// </summary>
    private bool bIsOpenItemList(uint id)
    {
        if (id == 508010010 ||
            id == 508010020 ||
            id == 508010030 ||
            id == 508030020 ||
            id == 508030030 ||
            id == 508030040)
        {
            return true;
        }

        return false;
    }    
    
    /// <summary>
    /// Scans tabs in order and returns the first locked one, or -1 when every tab is unlocked.
    /// </summary>
    private sbyte GetLockedMinTabIndex()
    {
        for (sbyte i = 0; i < listSprInventoryTabs.Count; ++i )
        {
            if (listSprInventoryTabs[i].GetTabState() == INVENTORY_TAB_STATE.IDX_NOT)
                return i;
        }

        return -1;
    }


    /// <summary>
    /// Destroys every marker; SetActiveImageIcons calls this first and then recreates the ones
    /// needed.
    /// </summary>
    private void HideEquipIcons()
    {
        for (int i = 0; i < equipIcons.Length; ++i)
        {
            if (equipIcons[i] != null)
            {
                equipIcons[i].Destroy();
                equipIcons[i] = null;
            }
        }
    }

    /// <summary>
    /// During a drag, plays the sell button animation once, starts the garbage scale animation, and
    /// asks for confirmation with a text chosen by IsPaid. It then returns true so TouchEnd keeps
    /// Take_Item. With no drag but a selection, it opens the throw dialog for Selected_Item and
    /// returns false.
    /// </summary>
    public bool ProcessSellButtonDrop(Vector2 touchLTScreenPos)
    {
        // Sell
        if (sellButton != null)
        {
            if (sellButton.checkBoundaryRectWithPoint(touchLTScreenPos))
            {
                if (Take_Item != null && Take_Item.GetID() > 0)
                {
                    sellButton.SetAnimation(1);
                    sellButton.bEndAnimation = false;
                    sellButton.bLoopEndToFirstFrame = true;
                    sellButton.SetMaxLoopCnt(1);
                    GUIInventory.shared.GoToGarbage_Ani = IconScale;

                    if (UserProfileInfo.shared.IsPaid)
                    {
                        GUIGlobalDialog.Create_YesNo(InventoryItemSellOK, InventoryItemSellNO).Show(405070050);
                    }
                    else
                    {
                        GUIGlobalDialog.Create_YesNo(InventoryItemSellOK, InventoryItemSellNO).Show(405070055);
                    }

                    return true;
                }
                else if (Selected_Item != null && Selected_Item.GetID() > 0)
                {
                    GUIDialogThrowItem.Show(ClickInventoryItemSellOK, null, Selected_Item.GetID());
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A successful sale by a paid user of an item that was flagged as a reward-coin item shows an
    /// extra notice.
    /// </summary>
    private static void SellItemResult_FromServer(enPACKET_HANDLER_SELL_GOODS_RESULT result, object param)
    {
        if (result == enPACKET_HANDLER_SELL_GOODS_RESULT.SUCCESS)
        {
            if (UserProfileInfo.shared.IsPaid && bSell_RewardCoinItem)
            {
                GUIGlobalDialog.Create_Confirm(null).Show(404060080);
            }
        }
    }

    private bool InventoryItemSellOK()
    {
        if (Take_Item == null)
            return false;

        if (Take_Item.invenItem == null)
            return false;


        BF2TableElement tableEle = BF2Table.shared.GetElement(Take_Item.GetID());
        if (tableEle == null || tableEle.ItemInfo == null)
            return false;

        // Flagged when the item is not spendable and has a sell price above zero;
        // SellItemResult_FromServer reads the flag once the server answers.
        bSell_RewardCoinItem = !tableEle.ItemInfo.IsSpendAble && tableEle.ItemInfo.SellPrice > 0;

        // Sends the whole stack: tab, slot and current count, each cast to a byte.
        PacketHandler_SellItem.SellItem_Inventory(
            (byte)Take_Item.invenItem.realTab,
            (byte)Take_Item.invenItem.realSlot,
            (byte)Take_Item.invenItem.Count,
            SellItemResult_FromServer
            );

        // The drag ends as soon as the request is sent, without waiting for the server's answer.
        ClearActiveItem();
        return true;
    }
    
    /// <summary>
    /// Same sale as InventoryItemSellOK, but taken from Selected_Item after the throw dialog, and
    /// the drag state is left alone.
    /// </summary>
    private bool ClickInventoryItemSellOK()
    {
        BF2TableElement tableEle = BF2Table.shared.GetElement(Selected_Item.GetID());
        if (tableEle == null || tableEle.ItemInfo == null)
            return false;

        bSell_RewardCoinItem = !tableEle.ItemInfo.IsSpendAble && tableEle.ItemInfo.SellPrice > 0;

        PacketHandler_SellItem.SellItem_Inventory(
            (byte)Selected_Item.invenItem.realTab,
            (byte)Selected_Item.invenItem.realSlot,
            (byte)Selected_Item.invenItem.Count,
            SellItemResult_FromServer
            );

        return true;
    }

    private bool InventoryItemSellNO()
    {
        ClearActiveItem();
        return true;
    }

    /// <summary>
    /// Counts only non-null equip entries in dictionary order, so a marker's index is its position
    /// among those entries. A marker is placed over a slot only when that equipped item lies in the
    /// tab on screen, and only if the slot still has a count or the character has an equip spot for
    /// that type.
    /// </summary>
    public virtual void SetActiveImageIcons()
    {
        HideEquipIcons();

        int i = -1;
        foreach (KeyValuePair<enTABLE_EQUIP_SUB, UserInvenItem> kv in UserInventoryInfo.shared.GetEquipInvenItems())
        {
            if (kv.Value != null)
            {
                ++i;
                if (currentActiveTabIndex == kv.Value.realTab && kv.Value.GetID() > 0)
                {
                    InventoryItemSlot itemSlot = currentActiveTab.GetInventorySlot(kv.Value.realSlot);

                    if (itemSlot != null && itemSlot.sprIcon != null)
                    {
                        if( itemSlot.GetCount() > 0 || GUIInventory_Character.shared.GetEquipItemTypeFromEnum(kv.Key) != null)
                        {
                            if(equipIcons[i] == null)
                            {
                                equipIcons[i] = SpritePlay.CreateSpritePlay(playObjectTabBasePanel, BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, 16);
                            }
                            equipIcons[i].SetPosition(itemSlot.sprIcon.GetPosition());
                            equipIcons[i].Active();
                            equipIcons[i].UpdateAnimationRecursively();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlocks tabs two to four from the stored purchase flags; it indexes 1 to 3, so four tab
    /// sprites must exist.
    /// </summary>
    public void RefreshTabBtn()
    {
        if (UserInventoryInfo.shared.GetBuyTab2())
        {
            listSprInventoryTabs[1].BuyTabItem();
            listSprInventoryTabs[1].SetState(INVENTORY_TAB_STATE.IDX_NORMAL);
        }
        if (UserInventoryInfo.shared.GetBuyTab3())
        {
            listSprInventoryTabs[2].BuyTabItem();
            listSprInventoryTabs[2].SetState(INVENTORY_TAB_STATE.IDX_NORMAL);
        }
        if (UserInventoryInfo.shared.GetBuyTab4())
        {
            listSprInventoryTabs[3].BuyTabItem();
            listSprInventoryTabs[3].SetState(INVENTORY_TAB_STATE.IDX_NORMAL);
        }
    }

    public void SetActiveTab()
    {
        // Rebuilds the tab already shown, for example after a use changes item counts.
        SetActiveTab(currentActiveTabIndex, false);
    }
    public void SetActiveTab(int tabIndex)
    {
        SetActiveTab(tabIndex, false);
    }
    /// <summary>
    /// Replaces the tab view with a new GUIInventory_Tab. The index is stored before the panel
    /// check, so it changes even when building fails.
    /// </summary>
    public void SetActiveTab(int tabIndex, bool bTakeItemActive)
    {
        if (currentActiveTab != null)
        {
            currentActiveTab.Clear();
            currentActiveTab = null;
        }
        currentActiveTabIndex = (sbyte)tabIndex;

        if (playObjectTabBasePanel == null)
        {
            Debug.LogError("not parent panel");
            return;
        }

        currentActiveTab = new GUIInventory_Tab(playObjectTabBasePanel, currentActiveTabIndex);
        currentActiveTab.ActiveTab();

        playObjectTabBasePanel.UpdateAnimationRecursively();

        // Only the ACTIVE and NORMAL states change here; locked tabs keep IDX_NOT.
        for (int i = 0; i < listSprInventoryTabs.Count; ++i)
        {
            if (i == currentActiveTabIndex)
            {
                listSprInventoryTabs[i].SetState(INVENTORY_TAB_STATE.IDX_ACTIVE);
            }
            else
            {
                if (listSprInventoryTabs[i].GetTabState() == INVENTORY_TAB_STATE.IDX_ACTIVE)
                {
                    listSprInventoryTabs[i].SetState(INVENTORY_TAB_STATE.IDX_NORMAL);
                }
            }
        }

        if (selectedIcon != null)
        {
            selectedIcon.Destroy();
            selectedIcon = null;
        }

        // A plain switch ends any drag. A switch made while dragging detaches the icon and moves
        // it to the end of its parent's object list, after the slots just created.
        if (!bTakeItemActive)
        {
            Take_Item.Clear();
            InputControl.shared.TouchProcess(null);
        }
        else
        {
            if (Take_Item.sprIcon != null)
            {
                PlayObjectBase parentObject = Take_Item.sprIcon.parentPlayObject;
                Take_Item.sprIcon.Detach();
                parentObject.playObjectManager.InsertToLast(Take_Item.sprIcon);
            }
        }

        // With nothing dragged, the use button, selection and description are reset.
        if( Take_Item.IsEmpty() )
        {
            if (useButton != null)
            {
                useButton.InActive();
            }
            if (Selected_Item != null)
            {
                Selected_Item.Clear();
            }
            if (txtItemNotice != null)
            {
                txtItemNotice.InActive();
            }
        }
        // Markers are recomputed because they depend on the tab now shown.
        SetActiveImageIcons();
    }

    //-----

    public bool IsEqualSelectedItem(int slot)
    {
        // True when the dragged item came from this slot index in the tab now shown.
        if(Take_Item == null )
            return false;

        if( Take_Item.invenItem == null )
            return false;
        
        return Take_Item.invenItem.realTab == currentActiveTabIndex && Take_Item.invenItem.realSlot == slot;
    }
    public static void ClearActiveItem()
    {
        Take_Item.Clear();
    }
    public int GetEmptyInventoryItemIndex()
    {
        // The first free slot of the active tab, or -1 when it is full.
        for (int i = 0; i < currentActiveTab.invenSlots.Length; ++i)
        {
            if (currentActiveTab.invenSlots[i].IsEmpty())
                return i;
        }
        return -1;
    }
    /// <summary>
    /// Sends the source tab and slot plus the destination in the tab now shown to
    /// UserInventoryInfo. It returns true whenever an item is taken, whatever that call does.
    /// </summary>
    public virtual bool GatheringItem(int destSlotIndex)
    {
        if (Take_Item == null)
            return false;

        if (Take_Item.invenItem == null)
            return false;

        UserInventoryInfo.shared.GatheringInventoryItemProcess(Take_Item.invenItem.realTab, Take_Item.invenItem.realSlot, currentActiveTabIndex, destSlotIndex);
        
        return true;
    }

    public void SwapItem(int destSlotIndex)
    {
    }
    


    /// <summary>
    /// On success it plays the buy sound, names the bought item in a dialog, and records and saves
    /// the coins spent using the price of the same table entry. Any other result shows a single
    /// failure dialog.
    /// </summary>
    private void BuyGoods_Tab(enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1)
    {
        switch (nResult)
        {
            case enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS:
                {
                    BF2Sound.PlayBuyItem();
                    BF2TableElement tableElement1 = BF2Table.shared.GetElement(509000020);
                    GUIGlobalDialog.Create_Confirm(null).Show(405060020, BF2Table.shared.GetElement_STRING(405060020).AppendFormat(0, tableElement1.ItemInfo.EleStrName.GetString()));
                    BF2TableElementEquip tableElement2 = BF2Table.shared.GetElement_EQUIP(509000020);

                    if (tableElement2 != null && tableElement2.ItemInfo != null)
                    {
                        UserUseCoinDataInfo.shared.SetUseCoinResult(tableElement2.ItemInfo.BuyPrice);
                        UserUseCoinDataInfo.shared.SaveToLocal();
				    }
			    }
			    break;
		    default:
			    GUIGlobalDialog.Create_Confirm(null).Show(401060290);
			    break;
		    }
	    }

	    /// <summary>
	    /// When the price exceeds the player's coins it offers the coin shop instead of sending the
	    /// purchase request; both paths return true.
	    /// </summary>
	    private bool BuyTabItemOK()
    {
		    int num = 0;
		    BF2TableElement tableElement = BF2Table.shared.GetElement(509000020);

		    num = tableElement.ItemInfo.BuyPrice;
		    if (num > UserProfileInfo.shared.GetCoin())
		    {
			    GUIGlobalDialog.Create_YesNo(OnOpenCoinShopOK_BuyTab, null).Show(404070040);
			    return true;
		    }

		    PacketHandler_BuyGoods.BuyGoods(239u, 0u, BuyGoods_Tab);
		    return true;
	    }

	    /// <summary>
	    /// Called back by the coin shop; when coins were bought it looks up the lowest locked tab
	    /// again and retries the purchase.
	    /// </summary>
	    public void BuyTabCoinChargeResult(bool buyItem)
	    {
		    if (buyItem)
		    {
			    currentPushingTabIndex = GetLockedMinTabIndex();
			    BuyTabItemOK();
		    }
	    }

	    public virtual bool OnOpenCoinShopOK_BuyTab()
    {
		    GUIInventory.shared.OnOpenCoinShopOK(BuyTabCoinChargeResult);
		    return true;
	    }

	    /// <summary>
	    /// Unregisters both handler kinds under key -69980, clears the tab view and tab sprites,
	    /// and resets shared. After this, static members that call through shared cannot be used
	    /// until a new instance is built.
	    /// </summary>
	    public void Clear()
    {
		    InputControl.shared.DEL_DelegateMethod_Override_GUI(-69980);
		    InputControl.shared.DEL_DelegateMethod(-69980);
		    currentActiveTab.Clear();
		    currentActiveTab = null;
		    foreach (InventorySpriteTab listSprInventoryTab in listSprInventoryTabs)
		    {
			    listSprInventoryTab.Clear();
		    }
		    listSprInventoryTabs.Clear();
		    shared = null;
	    }

    /// <summary>
    /// Scales the dragged icon uniformly; does nothing when no drag sprite exists.
    /// </summary>
    public void SetScaleAnimation(float sellButtonScale)
    {
        if (Take_Item != null && Take_Item.sprIcon != null)
        {
            Take_Item.sprIcon.SetScale(sellButtonScale);
        }
    }
}
