/*
 * Ties an inventory item to its on-screen pieces and drives a tab sprite's frame from the tab
 * state. InventoryItemSlot wraps a UserInvenItem together with an icon sprite, a count text and an
 * enchant text. Set rebuilds the icon under the shared tab panel, Show and Hide toggle the pieces,
 * and Clear destroys them. SetSlotAdjustImagePosition lays the pieces out on a four-column grid by
 * the item's realSlot. InventorySpriteTab uses its tab state as the sprite frame index, and the
 * IDX_NOT state freezes further changes.
 */
using UnityEngine;
public class InventoryItemSlot
{
    public UserInvenItem invenItem;
    public SpritePlay sprIcon;    
    public SETextMesh_Play txtCount;
    public SETextMesh_Play txtEnchant;
	/// <summary>
	/// With no item, Clear leaves every field null, so the getters return 0 and IsEmpty is true.
	/// </summary>
	public InventoryItemSlot()	//비어있는 경우
	{
		Clear();
	}

	public InventoryItemSlot(UserInvenItem invenItem_)		//아이템이 슬롯에 세팅됨 
	{
		Set(invenItem_);
	}

	public uint GetID()
	{				
		if(invenItem == null)
			return 0;
		return invenItem.id;
	}

	public int GetCount()
	{
		if(invenItem == null)
			return 0;
		return invenItem.Count;
	}
	
	public int GetEnchant()
	{
		if(invenItem == null)
			return 0;
		return invenItem.enchantCount;
	}
	
	public void Set(UserInvenItem invenItem_)
	{
		// Clear also nulls invenItem, so the new item must be assigned after it; any old icon and
		// texts are destroyed first.
		Clear();	
		invenItem = invenItem_;
	
		if(invenItem_ == null)
			return;
		
		BF2TableElement itemTableinfo = invenItem.GetTable();
		// The icon is built only when the table element exists and has item info; otherwise the
		// slot holds the item without an icon.
		if (itemTableinfo != null && itemTableinfo.HasItemInfo)
		{
			// Without the parent panel an error is logged and the item stays set with no icon.
			if (GUIInventory_Tabs.playObjectTabBasePanel == null)
			{
				Debug.LogError("not parent panel");
				return;
			}
			
			sprIcon = SpritePlay.CreateSpritePlay(
				GUIInventory_Tabs.playObjectTabBasePanel, 
				itemTableinfo.ItemInfo.IconPath, 
				itemTableinfo.ItemInfo.IconIndex);
		}
	}
    /// <summary>
    /// Needs txtCount to be set; the text is rewritten and then the animation updated so the new
    /// number is drawn.
    /// </summary>
    public void RefreshCount()
    {
		txtCount.textMesh.SetText(GetCount().ToString());
        txtCount.UpdateAnimationRecursively();
    }
    /// <summary>
    /// A slot counts as empty both with no item and with an item whose id is 0.
    /// </summary>
    public bool IsEmpty()
    {
        if (invenItem == null)
        {
            return true;
        }
	
	    if(invenItem.id != 0)
	        return false;
	    return true;
    }
    
    public void Show()
    {
        if (sprIcon != null)
        {
            sprIcon.Active();
        }
        if (txtCount != null)
        {
            // The count and enchant texts are shown only for positive values, so a zero stays
            // hidden.
            if(GetCount() > 0)
                txtCount.Active();
        }
        if (txtEnchant != null){
            if(GetEnchant() > 0)
                txtEnchant.Active();
        }

    }
    public void Hide()
    {
        if (sprIcon != null)
        {
            sprIcon.InActive();

        }
        if (txtCount != null)
        {
            txtCount.InActive();
        }
        if (txtEnchant != null){
            txtEnchant.InActive();
        }
    }
    /// <summary>
    /// Once the fields are nulled, a second call does nothing further.
    /// </summary>
    public void Clear()
    {
        if (sprIcon != null)
        {
            sprIcon.Destroy();
            sprIcon = null;
        }
        if (txtCount != null)
        {
            txtCount.Destroy();
            txtCount = null;
        }
        if (txtEnchant != null)
        {
            txtEnchant.Destroy();
            txtEnchant = null;
        }
        invenItem = null;
    }
	//--------------장비 교체 시에 한 칸으로 합쳐진 경우 호출됨------------------------
	//---------------------------------------------------------
	public void Clear_NonTabSlot()
	{
		if (sprIcon != null)
		{
			sprIcon.Destroy();
			sprIcon = null;
		}
        if (txtCount != null)
        {
			txtCount.textMesh.SetText(GetCount().ToString());
			txtCount.InActive();
            txtCount.UpdateAnimationRecursively();
        }
        if (txtEnchant != null)
        {
			txtEnchant.textMesh.SetAppendFormatInTable(0,GetEnchant());
           	txtEnchant.InActive();
            txtEnchant.UpdateAnimationRecursively();
        }
	}

    public void SetSlotAdjustImagePosition()
    {
        SetSlotAdjustImagePosition(0);
    }

    /// <summary>
    /// An id of 0 keeps the current icon, while a positive id that differs from the item's id swaps
    /// in that table entry's icon. Cells are 72 units on a four-column grid using integer division.
    /// For example, realSlot 5 gives column 1 and row 1, so the icon goes to (130, -66). The count
    /// goes to (158, -84) and the enchant to (158, -44). The item must be non-null whenever any
    /// piece exists.
    /// </summary>
    public void SetSlotAdjustImagePosition(uint id)
    {
        BF2TableElement itemTableinfo = BF2Table.shared.GetElement(id);
        if (sprIcon != null)
        {
            if (GetID() != id && id > 0)
            {
                sprIcon.Destroy();
                if (itemTableinfo != null)
                {
                    if (GUIInventory_Tabs.playObjectTabBasePanel == null)
                    {
                        Debug.LogError("not parent panel");
                        return;
                    }

                    sprIcon = SpritePlay.CreateSpritePlay(
                        GUIInventory_Tabs.playObjectTabBasePanel,
                        itemTableinfo.ItemInfo.IconPath,
                        itemTableinfo.ItemInfo.IconIndex);
                }
            }

            sprIcon.SetPosition(new Vector2(
                    58 + (invenItem.realSlot % 4) * 72,
                    -138 + (invenItem.realSlot / 4) * 72));
        }
        if (txtCount != null)
        {
            txtCount.textMesh.SetText(GetCount().ToString());
            if (GetCount() > 0)
            {
                txtCount.SetPosition(new Vector2(
                86 + (invenItem.realSlot % 4) * 72,
                -156 + (invenItem.realSlot / 4) * 72));
            }
            else
            {
                txtCount.InActive();
            }
        }
        if (txtEnchant != null)
        {
            if (GetEnchant() > 0)
            {
                txtEnchant.SetPosition(new Vector2(
                    86 + (invenItem.realSlot % 4) * 72,
                    -116 + (invenItem.realSlot / 4) * 72));
            }
            else
            {
                txtEnchant.InActive();
            }
        }
        // Scaling is applied only when the slot holds an item with an id above 0.
        if (GetID() > 0 && sprIcon != null)
            sprIcon.SetScale(GUIInventory_Tabs.IconScale, GUIInventory_Tabs.IconScale);		//아이콘 스케일 조절	

	   
    }

	/// <summary>
	/// Compares item references, so two slots that both hold no item are equal.
	/// </summary>
	public bool IsEqual(InventoryItemSlot itemSlot){
		if(this.invenItem == itemSlot.invenItem){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Needs invenItem to be non-null.
	/// </summary>
	public bool IsEqualInventoryTabSlot(int tab, int slot){
		if(invenItem.realTab == tab && invenItem.realSlot == slot)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// True only when the id, count, tab and slot all match.
    /// </summary>
    public bool IsEqualInventoryItem(uint id, int count, int tab, int slot)
    {
        return (invenItem.id == id && invenItem.Count == count && invenItem.realTab == tab && invenItem.realSlot == slot);
    }
}





/// <summary>
/// 인벤토리 탭 클래스..
/// </summary>
public class InventorySpriteTab
{
    public SpritePlay spriteTab;
   	private INVENTORY_TAB_STATE tabState = new INVENTORY_TAB_STATE();
    public InventorySpriteTab()
    {
       
    }

    public INVENTORY_TAB_STATE GetTabState()
    {
        return tabState;
    }
    /// <summary>
    /// When buyItem is set, an IDX_NOT tab is promoted to IDX_NORMAL before the sprite is created
    /// with the state value as its frame.
    /// </summary>
    public void SetInit(PlayObjectBase parentBase, bool buyItem, INVENTORY_TAB_STATE state)
    {
        this.tabState = state;

        if(buyItem && tabState == INVENTORY_TAB_STATE.IDX_NOT)
        {
            tabState = INVENTORY_TAB_STATE.IDX_NORMAL;
        }
		
        spriteTab = SpritePlay.CreateSpritePlay(
            parentBase,
			BF2FilePath.BUILTIN_INVENTORY + GUIInventory.InvenSprFile, 
            (int)tabState);
    }

    public void SetState()
    {
        SetState(tabState);
    }

    public void SetState(INVENTORY_TAB_STATE state)
    {
        // An IDX_NOT tab ignores every state change, so its frame stays fixed.
        if (tabState == INVENTORY_TAB_STATE.IDX_NOT){
			return;
		}
        tabState = state;
        spriteTab.SetMotion((int)state);
    }
    /// <summary>
    /// Only the state changes here; the sprite shows the IDX_ACTIVE frame once SetState() is
    /// called.
    /// </summary>
    public void BuyTabItem()
    {
        tabState = INVENTORY_TAB_STATE.IDX_ACTIVE;
    }

    public void Clear()
    {
        if (spriteTab != null)
        {
            spriteTab.Destroy();
            spriteTab = null;
        }
    }
}
