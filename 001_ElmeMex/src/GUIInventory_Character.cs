/*
 * Builds the character tab of the inventory. This covers one view per equipment kind, the
 * character image and stats, the Ariel, Brendan and Joe tabs, and an optional sprite for a special
 * character; the instance is published through the static shared field. InitCharacter maps
 * equipment sub-types to their slot views in DicEquipItemType, and the lookups and
 * EquipItemProcess use that map. A touch on an equipped item copies it into the static
 * Take_Item_Equip, which follows the finger and is unequipped on release over slotWindowRect.
 * SetActiveCharControlState switches the active angler across the tabs, image, stats, saved
 * profile and, inside a stage, the stage data. Clear unregisters the touch handlers, destroys the
 * sprites and resets shared.
 */
using System.Collections.Generic;

using UnityEngine;

public class GUIInventory_Character
{
    GUIInventory_Char_Charm invenCharCharm;
    GUIInventory_Char_FishingLine invenCharFishingLine;
    GUIInventory_Char_FishingLoad invenCharFishingLoad;
    GUIInventory_Char_Image invenCharImage;
    GUIInventory_Char_Stat invenCharStat;
    GUIInventory_Char_Lure invenCharLure;
    GUIInventory_Char_Reel invenCharReel;
    GUIInventory_Char_Float invenCharFloat;
    GUIInventory_Char_Gloves invenCharGloves;
    GUIInventory_Char_Shoes invenCharShoes;
    GUIInventory_Char_Tab_Ariel invenCharTabAriel;
    GUIInventory_Char_Tab_Brendan invenCharTabBrendan;
    GUIInventory_Char_Tab_Joe invenCharTabJoe;

    /// <summary>
    /// This sprite is null when there is no special character to show. When present, it is
    /// positioned and driven together with enActivateHalloweenAngler and
    /// bActivateHalloweenCharacter.
    /// </summary>
    SpritePlay sprActivateHalloweenCharacter = null;
    /// <summary>
    /// true when the special character sprite shows its active (open) motion; a tap only switches
    /// characters while this is false.
    /// </summary>
    bool bActivateHalloweenCharacter = false;

    /// <summary>
    /// Drop area for equipping; EquipItemProcess only equips when the touch is inside it.
    /// </summary>
    SERect charWindowRect;
    /// <summary>
    /// Drop area for unequipping; releasing a carried item inside it unequips that item.
    /// </summary>
    SERect slotWindowRect;

    enANGLER enActivateHalloweenAngler = enANGLER.NONE;

    /// <summary>
    /// This map is filled only by InitCharacter and emptied by Clear. It holds eight sub-types, so
    /// for example FOOD_USER is not a key here.
    /// </summary>
    Dictionary<enTABLE_EQUIP_SUB, GUIInventory_Char_Base> DicEquipItemType = new Dictionary<enTABLE_EQUIP_SUB, GUIInventory_Char_Base>();

    public static GUIInventory_Character shared = null;

    /// <summary>
    /// The id is first resolved to an equip table element, then its sub-type is looked up in
    /// DicEquipItemType. Returns null for an unknown id or for a sub-type with no view, such as
    /// FOOD_USER.
    /// </summary>
    public GUIInventory_Char_Base GetEquipItemType(uint id)
    {
        BF2TableElementEquip eleEquip = BF2Table.shared.GetElement_EQUIP(id);
        if (eleEquip == null)
        {
            return null;
        }

        if (DicEquipItemType.ContainsKey(eleEquip.GetEquipSub()))
        {
            return DicEquipItemType[eleEquip.GetEquipSub()];
        }

        return null;
    }
    public GUIInventory_Char_Base GetEquipItemTypeFromEnum(enTABLE_EQUIP_SUB tableSub)
    {
        if (DicEquipItemType.ContainsKey(tableSub))
        {
            return DicEquipItemType[tableSub];
        }

        return null;
    }

    public GUIInventory_Character(bool buyBrendan, bool buyAriel, bool buyJoe,
                                UserInvenItem fishingLoad, UserInvenItem lure, UserInvenItem fishingLine, UserInvenItem charm, UserInvenItem reel, UserInvenItem Float,
                                UserInvenItem humanFood, UserInvenItem gloves, UserInvenItem shoes,
                                bool bActive, enANGLER angler)
    {
        shared = this;

        // 캐릭터 탭의 아이템 창을 만든다.
        invenCharCharm = new GUIInventory_Char_Charm(charm);
        invenCharFishingLine = new GUIInventory_Char_FishingLine(fishingLine);
        invenCharFishingLoad = new GUIInventory_Char_FishingLoad(fishingLoad);
        invenCharLure = new GUIInventory_Char_Lure(lure);
        invenCharReel = new GUIInventory_Char_Reel(reel);
        invenCharFloat = new GUIInventory_Char_Float(Float);

        // 방어구 브랜던
        invenCharGloves = new GUIInventory_Char_Gloves(gloves);
        invenCharShoes = new GUIInventory_Char_Shoes(shoes);

        invenCharImage = new GUIInventory_Char_Image(angler);
        invenCharStat = new GUIInventory_Char_Stat();

        // 캐릭터 활성 체크, 캐릭터 활성 이미지 변경 처리
        invenCharTabAriel = new GUIInventory_Char_Tab_Ariel(angler == enANGLER.ARIEL ? true : buyAriel,
                                                            angler == enANGLER.ARIEL ? ARIEL_IDX.ACTIVE : ARIEL_IDX.NORMAL);
        invenCharTabBrendan = new GUIInventory_Char_Tab_Brendan(angler == enANGLER.BRANDEN ? true : buyBrendan,
                                                            angler == enANGLER.BRANDEN ? BRENDAN_IDX.ACTIVE : BRENDAN_IDX.NORMAL);
        invenCharTabJoe = new GUIInventory_Char_Tab_Joe(angler == enANGLER.JOE ? true : buyJoe,
                                                            angler == enANGLER.JOE ? JOE_IDX.ACTIVE : JOE_IDX.NORMAL);

        // 할로윈 캐릭터
        InitActivateHalloweenCharacter();

        // InitCharacter uses Dictionary.Add, which throws on a key already present. It therefore
        // relies on DicEquipItemType being empty, which holds on a fresh instance or after Clear.
        InitCharacter();
        
        // 인벤정보 Last에서 인간 음식중에 하나가 장착되어 있는지 체크 하여 장착 되어 있으면서 갯수가 0개 이하이면 인벤정보의 아이템 리스트에서 
        // 인간음식의 갯수가 0개가 아닌 인간음식을 자동으로 장착시켜 준다.
        UserInventoryInfo.shared.CheckEquipHumanFoodAuto();

        // Registered under the key -69985; Clear removes it with the same key.
        InputControl.shared.ADD_DelegateMethod(TouchBeginEquipItem, TouchMoveEquipItem, TouchEndEquipItem, -69985);
    }
    public Dictionary<enTABLE_EQUIP_SUB, GUIInventory_Char_Base> GetEquipItemDictionary()
    {
        return DicEquipItemType;
    }
    /// <summary>
    /// True when the slot's item has an equip sub-type that one of the views in DicEquipItemType
    /// handles.
    /// </summary>
    public bool IsEquipItem(InventoryItemSlot itemSlot)
    {
        BF2TableElementEquip eleEquip = BF2Table.shared.GetElement_EQUIP(itemSlot.GetID());
        if (eleEquip == null)
        {
            return false;
        }
        return DicEquipItemType.ContainsKey(eleEquip.GetEquipSub());
    }
    /// <summary>
    /// Only FOOD_USER items count. When bIncludeVitamin is false, the single id 504010040u is
    /// excluded, so that id returns true only when vitamins are included.
    /// </summary>
    public bool isContainHumanFood(InventoryItemSlot itemSlot, bool bIncludeVitamin)
    {
        BF2TableElementEquip eleTable = BF2Table.shared.GetElement_EQUIP(itemSlot.GetID());
        if (eleTable != null && eleTable.GetEquipSub() == enTABLE_EQUIP_SUB.FOOD_USER)
        {
            if (bIncludeVitamin)
            {
                return true;
            }
            else
            {
                if (false == bIncludeVitamin && itemSlot.GetID() != 504010040u)
                {
                    return true;
                }
            }
        }
        return false;
    }

	private void InitCharacter()
    {
        // Both rects are tested against touch.GetLTScreenPositionRate(), so they use the same
        // left-top screen-rate coordinates as the touches.
        charWindowRect.SetRect(189, 124, 519, 532);      // 장착 아이템 착용창
        slotWindowRect.SetRect(519, 153, 854, 392);      // 인벤 아이템창        

        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE, invenCharFishingLoad);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_LURE, invenCharLure);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE, invenCharFishingLine);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.CHARM_WOOD, invenCharCharm);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_REEL, invenCharReel);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_FLOAT, invenCharFloat);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_GLOVES, invenCharGloves);
        DicEquipItemType.Add(enTABLE_EQUIP_SUB.EQUIP_SHOES, invenCharShoes);
	}

    // 할로윈 캐릭터 관련 함수
    void InitActivateHalloweenCharacter()
    {
        // There are three cases. If the last played angler is special, its sprite is created in
        // the active motion and marked active. Otherwise, if a special angler was just bought, its
        // sprite starts closed and inactive. Otherwise there is no sprite.
        if (UserInventoryItemID.IsSpecialCharacter(UserProfileInfo.shared.lastPlayedAngler))
        {
            // 마지막 선택된 캐릭터가 할로윈 캐릭터일 경우
            sprActivateHalloweenCharacter = SpritePlay.CreateSpritePlay(GUIInventory.shared.GetPanel(), BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, UserInventoryItemID.GetSpecialCharacterMotionInInventoryCharacterTab(UserProfileInfo.shared.lastPlayedAngler, true));
            sprActivateHalloweenCharacter.SetPosition(new Vector2(-401, 52));
            enActivateHalloweenAngler = UserProfileInfo.shared.lastPlayedAngler;
            bActivateHalloweenCharacter = true;
        }
        else if (UserInventoryInfo.shared.LastBuyedHalloweenAngler != enANGLER.NONE)
        {
            // 방금 구매한 할로윈 캐릭터인 경우 닫힌 이미지를 보여준다
            sprActivateHalloweenCharacter = SpritePlay.CreateSpritePlay(GUIInventory.shared.GetPanel(), BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, UserInventoryItemID.GetSpecialCharacterMotionInInventoryCharacterTab(UserInventoryInfo.shared.LastBuyedHalloweenAngler, false));
            sprActivateHalloweenCharacter.SetPosition(new Vector2(-401, 52));
            enActivateHalloweenAngler = UserInventoryInfo.shared.LastBuyedHalloweenAngler;
            bActivateHalloweenCharacter = false;
        }
        else
        {
            sprActivateHalloweenCharacter = null;
            bActivateHalloweenCharacter = false;
        }
    }
    /// <summary>
    /// Does nothing without a sprite or angler. Otherwise it swaps to the active or closed motion
    /// for the stored angler and refreshes the animation before recording the flag.
    /// </summary>
    void SetActivateHalloweenCharacter(bool active)
    {
        if (enActivateHalloweenAngler == enANGLER.NONE || sprActivateHalloweenCharacter == null)
        {
            return;
        }

        sprActivateHalloweenCharacter.SetMotion(UserInventoryItemID.GetSpecialCharacterMotionInInventoryCharacterTab(enActivateHalloweenAngler, active));
        sprActivateHalloweenCharacter.UpdateAnimationRecursively();
        bActivateHalloweenCharacter = active;
    }

    /// <summary>
    /// Hides all three regular tabs and destroys any existing special sprite, then shows only the
    /// given angler at the shared tab position (-401, -172). A special angler gets a new sprite in
    /// the active state, and a regular angler has its tab activated there. For NONE, nothing is
    /// shown.
    /// </summary>
    public void SetActiveOnlyCurrentAngler(enANGLER angler)
    {
        invenCharTabAriel.InActiveTab();
        invenCharTabJoe.InActiveTab();
        invenCharTabBrendan.InActiveTab();

        if (sprActivateHalloweenCharacter != null)
        {
            sprActivateHalloweenCharacter.Destroy();
            sprActivateHalloweenCharacter = null;
            enActivateHalloweenAngler = enANGLER.NONE;
            bActivateHalloweenCharacter = false;
        }

        if (UserInventoryItemID.IsSpecialCharacter(angler) == true)
        {
            // 마지막 선택된 캐릭터가 할로윈 캐릭터일 경우
            sprActivateHalloweenCharacter = SpritePlay.CreateSpritePlay(GUIInventory.shared.GetPanel(), BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, UserInventoryItemID.GetSpecialCharacterMotionInInventoryCharacterTab(angler, true));
            sprActivateHalloweenCharacter.SetPosition(new Vector2(-401, -172));
            sprActivateHalloweenCharacter.UpdateAnimationRecursively();
            enActivateHalloweenAngler = angler;

            bActivateHalloweenCharacter = true;
        }
        else if (angler == enANGLER.JOE)
        {
            invenCharTabJoe.ActiveTab((int)JOE_IDX.ACTIVE);
            invenCharTabJoe.SetTabPosition(new Vector2(-401, -172));
        }
        else if (angler == enANGLER.ARIEL)
        {
            invenCharTabAriel.ActiveTab((int)ARIEL_IDX.ACTIVE);
            invenCharTabAriel.SetTabPosition(new Vector2(-401, -172));
        }
        else if (angler == enANGLER.BRANDEN)
        {
            invenCharTabBrendan.ActiveTab((int)BRENDAN_IDX.ACTIVE);
            invenCharTabBrendan.SetTabPosition(new Vector2(-401, -172));
        }
    }

    /// <summary>
    /// First resets every tab to NORMAL and closes the special sprite, then activates only the
    /// chosen angler. Any angler other than NONE, JOE, ARIEL and BRANDEN is handled as a special
    /// character. An unowned Joe tab still shows its NOT frame, because of its own SetControlState.
    /// </summary>
    public void SetActiveCharControlState(enANGLER angler)
    {   // 현재 캐릭터의 정보를 업데이트 하는 함수
        invenCharTabAriel.SetControlState(ARIEL_IDX.NORMAL);
        invenCharTabBrendan.SetControlState(BRENDAN_IDX.NORMAL);
        invenCharTabJoe.SetControlState(JOE_IDX.NORMAL);
        SetActivateHalloweenCharacter(false);

        if (angler == enANGLER.JOE)
        {
            invenCharImage.SetMotionImage(INVEN_CHARACTER_IDX.JOE_ACTION, enANGLER.JOE);
            invenCharTabJoe.SetControlState(JOE_IDX.ACTIVE);
        }
        else if (angler == enANGLER.ARIEL)
        {
            invenCharImage.SetMotionImage(INVEN_CHARACTER_IDX.ARIEL_ACTION, enANGLER.ARIEL);
            invenCharTabAriel.SetControlState(ARIEL_IDX.ACTIVE);
        }
        else if (angler == enANGLER.BRANDEN)
        {
            invenCharImage.SetMotionImage(INVEN_CHARACTER_IDX.BRENDAN_ACTION, enANGLER.BRANDEN);
            invenCharTabBrendan.SetControlState(BRENDAN_IDX.ACTIVE);
        }
        else if (angler != enANGLER.NONE)
        {
            SetActivateHalloweenCharacter(true);
            invenCharImage.SetMotionImage(angler);
        }

        // 스탯을 다시 적용시킴
        invenCharStat.FixedUpdate(invenCharImage.GetCurrentAngler());

        // The choice is saved locally on every call, including for NONE, before any stage
        // resources are reloaded.
        UserProfileInfo.shared.lastPlayedAngler = angler;
        UserProfileInfo.shared.SaveToLocal();

        // Stage state is updated only while a ProAngler instance exists. Its resources, the stage
        // angler and the playing data are switched, and ApplyItem(null) re-applies the equipped
        // items.
        if (ProAngler.shared != null)
        {
            ProAngler.shared.LoadResources(angler);
            StageManager.shared.angler = angler;
            UserStagePlayingData.shared.GetPlayingData().angler = angler;
            StageInvenItem.shared.ApplyItem(null);
        }
    }

    /// <summary>
    /// Returns false for a missing slot or item, for a drop outside charWindowRect, or for an item
    /// kind with no view. Otherwise the matching view equips the item and the method returns true.
    /// </summary>
    public bool EquipItemProcess(InventoryItemSlot itemSlot, BF2Touch touch)
    {
        if(itemSlot == null) {
            return false;
        }

        if (itemSlot.invenItem == null)
        {
            return false;
        }

        // 착용창을 클릭할 경우(착용장비 종류에 따라 장착 조건이 추가됨.)
        if (charWindowRect.PtInRect(touch.GetLTScreenPositionRate()))
        {
            GUIInventory_Char_Base equipItemType = GetEquipItemType(itemSlot.invenItem.id);
            if (equipItemType != null)
            {
                equipItemType.SetEquip(itemSlot.invenItem);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves the carried icon only when an item is being carried (id above 0) and it has an icon.
    /// For example, a touch at (600, 400) places the icon at (60, 80).
    /// </summary>
    public void SetTakeItemPosition(BF2Touch touch)
    {
        if (Take_Item_Equip.GetID() > 0 && Take_Item_Equip.sprIcon != null)
        {
            Vector2 vPos = touch.GetLTScreenPositionRate();
            vPos.x -= 540f;
            vPos.y -= 320f;
            Take_Item_Equip.sprIcon.SetPosition(vPos);
        }
    }

    /// <summary>
    /// Copies the tapped slot's item into Take_Item_Equip and places it under the finger. It then
    /// enlarges the icon by IconScale times IconTakeScale and tints it light grey at 0.9 alpha, so
    /// it reads as being dragged.
    /// </summary>
    void ActiveEquipItem(InventoryItemSlot itemSlot, BF2Touch touch)
    {
        Take_Item_Equip.Set(itemSlot.invenItem);
        SetTakeItemPosition(touch);

        Take_Item_Equip.sprIcon.SetScale(GUIInventory_Tabs.IconScale * GUIInventory_Tabs.IconTakeScale, GUIInventory_Tabs.IconScale * GUIInventory_Tabs.IconTakeScale);
        Take_Item_Equip.sprIcon.SetColor(new Color(0.8f, 0.8f, 0.8f, 0.9f));
        Take_Item_Equip.sprIcon.UpdateAnimationRecursively();

        GUIInventory.shared.PlayButtonSound();
    }
    void ClearActiveEquipItem()
    {
        Take_Item_Equip.Clear();
    }

    /// <summary>
    /// Static, so the carried item is shared across instances; an id of 0 means nothing is carried.
    /// </summary>
    public static InventoryItemSlot Take_Item_Equip = new InventoryItemSlot();

    // 장착된 아이템의 종류를 판단
    private GUIInventory_Char_Base GetInvenCharBase(enTABLE_EQUIP_SUB type)
    {
        if (type == enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE)
        {
            return invenCharFishingLoad;
        }
        else if (type == enTABLE_EQUIP_SUB.EQUIP_REEL)
        {
            return invenCharReel;
        }
        else if (type == enTABLE_EQUIP_SUB.FOOD_USER)
        {
            return invenCharFloat;
        }
        else if (type == enTABLE_EQUIP_SUB.EQUIP_LURE)
        {
            return invenCharLure;
        }
        else if (type == enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE)
        {
            return invenCharFishingLine;
        }
        else if (type == enTABLE_EQUIP_SUB.CHARM_WOOD)
        {
            return invenCharCharm;
        }
        else if (type == enTABLE_EQUIP_SUB.EQUIP_GLOVES)
        {
            return invenCharGloves;
        }
        else if (type == enTABLE_EQUIP_SUB.EQUIP_SHOES)
        {
            return invenCharShoes;
        }
        return null;
    }

    /// <summary>
    /// Returns the id in the slot of the view for that type, or 0 when no view matches. For
    /// example, EQUIP_REEL gives the id of the item in the reel view.
    /// </summary>
    public uint GetActivateEquipItemID_(enTABLE_EQUIP_SUB type)
    {
        GUIInventory_Char_Base invenBase = GetInvenCharBase(type);
        if (invenBase != null)
        {
            return invenBase.GetInventoryItemSlot().GetID();
        }
        return 0;
    }

    /// <summary>
    /// Tapping a special character that is still closed activates it and consumes the touch. If it
    /// is already open, the touch falls through to the equipment checks. The views are tested in a
    /// fixed order and the first hit is picked up. Returns false when nothing is hit, so other
    /// handlers can take the touch.
    /// </summary>
    public bool TouchBeginEquipItem(Vector2 vLTPos, BF2Touch touch)
    {
        if (GUIStagePause.shared != null && GUIStagePause.shared.GetbShow()) {
            return false;
        }

        if (sprActivateHalloweenCharacter != null && sprActivateHalloweenCharacter.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            // 할로윈 캐릭터의 문이 아직 닫혀있으면 클릭시 할로윈 캐릭터가 활성화되도록 수정
            GUIInventory.shared.PlayButtonSound();
            if (bActivateHalloweenCharacter == false)
            {
                SetActiveCharControlState(enActivateHalloweenAngler);
                return true;
            }
        }

        if (invenCharFishingLoad.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharFishingLoad.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharLure.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharLure.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharFishingLine.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharFishingLine.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharCharm.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharCharm.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharReel.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharReel.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharFloat.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharFloat.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharGloves.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharGloves.GetInventoryItemSlot(), touch);
            return true;
        }
        else if (invenCharShoes.IsClickedEquipItem(touch))
        {
            ActiveEquipItem(invenCharShoes.GetInventoryItemSlot(), touch);
            return true;
        }

        return false;
    }
    public void TouchMoveEquipItem(Vector2 vLTPos, BF2Touch touch)
    {
        if (Take_Item_Equip != null && Take_Item_Equip.sprIcon != null)
        {
            SetTakeItemPosition(touch);
        }
    }

    /// <summary>
    /// Releasing inside slotWindowRect unequips the carried item when its id exists in the table.
    /// Releasing anywhere else just drops the carried item and leaves the equipment as it was.
    /// </summary>
    public void TouchEndEquipItem(Vector2 vLTPos, BF2Touch touch)
    {
        if (slotWindowRect.PtInRect(touch.GetLTScreenPositionRate()))
        {
            BF2TableElementEquip eleEquip = BF2Table.shared.GetElement_EQUIP(Take_Item_Equip.GetID());
            if (eleEquip != null && eleEquip.ItemInfo != null)
            {
                TouchUnEquipOK();
            }
        }
        else
        {
            ClearActiveEquipItem();
        }
    }

    /// <summary>
    /// An item whose count is 0 or less is first removed from the inventory by its type. The view
    /// is then unequipped, the stage playing data is cleared for that type, and the inventory
    /// switches to the item's own tab. ClearActiveEquipItem comes last because realTab is read from
    /// Take_Item_Equip before it is cleared.
    /// </summary>
    bool TouchUnEquipOK()
    {
        GUIInventory_Char_Base base_ = GetEquipItemType(Take_Item_Equip.GetID());
        if (base_ != null)
        {
            if (Take_Item_Equip.GetCount() <= 0)
            {
                UserInventoryInfo.shared.RemoveEquipItemZeroCount(base_.GetInventoryItemType());
            }

            base_.SetUnEquip();
            UserStagePlayingData.shared.SetUnEquipItem(base_.GetInventoryItemType());
            GUIInventory_Tabs.shared.SetActiveTab(Take_Item_Equip.invenItem.realTab);
            GUIInventory_Tabs.shared.SetActiveImageIcons();
            ClearActiveEquipItem();
        }
        return true;
    }

    /// <summary>
    /// Cancels a drag by dropping the carried item without changing any equipment.
    /// </summary>
    bool TouchUnEquipNO()
    {
        ClearActiveEquipItem();
        return true;
    }

	/// <summary>
	/// Recomputes the stats every fixed step for the angler the image currently shows.
	/// </summary>
	public void FixedUpdate()
	{
		if(invenCharStat != null)
        {
			invenCharStat.FixedUpdate(invenCharImage.GetCurrentAngler());
		}
	}	

	/// <summary>
	/// Empties the map so a later InitCharacter can Add again, and clears the static carried item
	/// so it does not outlive this tab. It then removes the -69985 handlers, clears each child view
	/// (and through the tabs their own handlers), destroys the special sprite and resets shared.
	/// </summary>
	public void Clear()
	{
        DicEquipItemType.Clear();
        Take_Item_Equip.Clear();
        
        InputControl.shared.DEL_DelegateMethod(-69985);

        invenCharCharm.Clear();
        invenCharFishingLine.Clear();
        invenCharFishingLoad.Clear();
        invenCharImage.Clear();
        invenCharStat.Clear();
        invenCharLure.Clear();
        invenCharReel.Clear();
        invenCharFloat.Clear();
        invenCharGloves.Clear();
        invenCharShoes.Clear();

        invenCharTabAriel.Clear();
        invenCharTabBrendan.Clear();
        invenCharTabJoe.Clear();

        if (sprActivateHalloweenCharacter != null)
        {
            sprActivateHalloweenCharacter.Destroy();
            sprActivateHalloweenCharacter = null;
            enActivateHalloweenAngler = enANGLER.NONE;
            bActivateHalloweenCharacter = false;
        }

		shared = null;
	}

    // 가치상승 관련 리플레쉬 코드
    public void RefreshAll()
    {
        invenCharCharm.SetRefresh(null, true);
        invenCharFishingLine.SetRefresh(null, true);
        invenCharFishingLoad.SetRefresh(null, true);
        invenCharLure.SetRefresh(null, true);
        invenCharReel.SetRefresh(null, true);
        invenCharFloat.SetRefresh(null, true);
        invenCharGloves.SetRefresh(null, true);
        invenCharShoes.SetRefresh(null, true);
    }
}
