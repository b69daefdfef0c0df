/// <summary>
/// Equipment slot for gloves. Besides saving the equip state, it clears the glove effect on a
/// running stage and applies equipment again.
/// </summary>
public class GUIInventory_Char_Gloves : GUIInventory_Char_Base
{	
	public GUIInventory_Char_Gloves( UserInvenItem item ) : base()
	{
		inventoryType = enTABLE_EQUIP_SUB.EQUIP_GLOVES;
		GUIInventory_Set_Char_Base( item );
	}

	/// <summary>
	/// Picking the item that is already in the slot changes nothing. It only warns when that item's
	/// count has reached zero.
	/// </summary>
	public override void SetEquip (UserInvenItem invenItem , bool bEquipDirect)
	{
		if( invenItem == null )
			return;
		
		if( invenSlot.invenItem != null )
		{
			if( invenSlot.invenItem == invenItem )
			{		// 현재 장착된 아이템을 장착하려고 할 때
				if(  invenSlot.invenItem.Count == 0 )
				{
					GUIGlobalDialog.Create_Confirm( null ).Show( 405060100 );		// 다 썻을 경우 "장착 실패!!, 아이템이 없습니다!!"
				}
				return;
			}
		}

		// The hidden backup slot carries the new item into SetEquipOK, which reads it and then
		// clears it, so it must be set first.
		invenSlot_Backup = new InventoryItemSlot();
		invenSlot_Backup.Set( invenItem );
		invenSlot_Backup.Hide();		// 현재 장착된 아이템 창에 덮어 씌움
			
		SetEquipOK(false);	// 항상 여기로 들어가고 현재 장착된 아이템 맨 위에 선택된 새로운 아이템을 캡쳐하고 숨겨둠
	}
	

	protected override void SetEquipImage (enTABLE_EQUIP_SUB equipType)
	{
		if( invenSlot != null )
		{
			invenSlot.sprIcon.SetPosition( -209.0f , -173.0f );
			// SetEquipImage 에서 AH_Update_Recursively 호출됨
			base.SetEquipImage(enTABLE_EQUIP_SUB.EQUIP_GLOVES);			
		}
	}
	
	public bool SetEquipOK()
	{
		return SetEquipOK(false);
	}
	
	/// <summary>
	/// With bSpendAble, an item whose backup count is zero or less is refused and nothing changes.
	/// </summary>
	public bool SetEquipOK(bool bSpendAble)
	{
		if( bSpendAble && invenSlot_Backup.GetCount() <= 0 )
				return false;
		
		invenSlot.Set(invenSlot_Backup.invenItem);	// 사용수 카운트 변경

		UserInventoryInfo.shared.SetEquipedInventoryItem( this.inventoryType , invenSlot.invenItem );	// 실제 사용하는 장착중 인벤토리 집어넣기

		SetEquipImage(inventoryType);		// 장착하려는 새 아이템 이미지로 교체

		invenSlot_Backup.Clear();
		invenSlot_Backup = null;

		// 장착 효과음.
		GUIInventory.shared.PlayEquipSound();
		// The stage glove value is cleared first. Outside a non-minigame stage, or when spending
		// fails, it stays at zero.
		UnApplyToStage();
		
		// stage이고 miniGame 상태가 아닐 경우
		if( BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE) && !StageManager.shared.bMinigame )
		{
			// 지난 종료 상황에서 사용된 횟수가 0이라면 인벤에서 사용 장비 없어진걸 뜻하므로 Stage에서 이전에 사용하던 장비를 뺀다.
			UserInventoryInfo.shared.RemoveEquipItemZeroCount(enTABLE_EQUIP_SUB.EQUIP_GLOVES);		// 사용수가 0인건 제거
			BF2TableElementEquip _OldEquip = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_GLOVES);
			
			if (bSpendAble) {
				if (true == UserInventoryInfo.shared.UseEquipItemCount(enTABLE_EQUIP_SUB.EQUIP_GLOVES)) {
					// 새로운 장비 적용
					StageInvenItem.shared.ApplyItem(_OldEquip);
				}
			}
			else {
				// 새로운 장비 적용
				StageInvenItem.shared.ApplyItem(_OldEquip);
			}
		}
		GUIInventory_Tabs.shared.SetActiveTab();
		return true;
	}

	void UnApplyToStage()
	{
		UserStagePlayingData.shared.applyItem_Gloves = 0;
	}

	public override void SetUnEquip()
	{
		SetUnEquip(false);
	}

	public override void SetUnEquip( bool bSound )
	{
		base.SetUnEquip(bSound);
		UserInventoryInfo.shared.SetUnEquipedInventoryItem(inventoryType);
		UnApplyToStage();
	}
}
