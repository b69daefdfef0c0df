using System;

/// <summary>
/// Lure slot. Unlike gloves, reel and shoes, equipping or removing a lure never touches stage
/// playing data.
/// </summary>
public class GUIInventory_Char_Lure : GUIInventory_Char_Base
{	
	public GUIInventory_Char_Lure( UserInvenItem item ) : base()
	{
		inventoryType = enTABLE_EQUIP_SUB.EQUIP_LURE;
		GUIInventory_Set_Char_Base( item );
	}
	
	public override enTABLE_EQUIP_SUB GetInventoryItemType ()
	{
		return inventoryType;
	}
	
	bool IsAncientLure( UInt32 id) {
		if(id == 503040040) // 옛날 꽃루어
			return true;
		if(id == 503040050) // 빙산 루어
			return true;
		if(id == 503040060) // 빙산 포스터 루어
			return true;
		
		return false;
	}
	
	public override void SetEquip (UserInvenItem invenItem , bool bEquipDirect)
	{
		if( invenItem == null )
			return;
		
		// Outside theme 302, the three lures listed in IsAncientLure are refused with a dialog
		// before any slot change.
		if( UserProfileInfo.shared.theme != StaticUserData.THEME.ANCIENT ) {
			if(IsAncientLure(invenItem.GetID())) {
				GUIGlobalDialog.Create_Confirm( null ).Show( 401060260 );
				return;
			}
		}
		
		
		if( invenSlot.invenItem != null )
		{
			// Picking the equipped lure again does nothing except warn when its count is zero.
			if( invenSlot.invenItem == invenItem )
			{		// 현재 장착된 아이템을 장착하려고 할 때
				if(  invenSlot.invenItem.Count == 0 )
				{
					GUIGlobalDialog.Create_Confirm( null ).Show( 405060100 );		// 다 썻을 경우 "장착 실패!!, 아이템이 없습니다!!"
				}
				return;
			}
		}
		
		invenSlot_Backup = new InventoryItemSlot();
		invenSlot_Backup.Set( invenItem );
		invenSlot_Backup.Hide();		// 현재 장착된 아이템 창에 덮어 씌움
			
		SetEquipOK(false);	// 항상 여기로 들어가고 현재 장착된 아이템 맨 위에 선택된 새로운 아이템을 캡쳐하고 숨겨둠
	}
	
	protected override void SetEquipImage (enTABLE_EQUIP_SUB equipType)
	{
		if( invenSlot != null )
		{
			invenSlot.sprIcon.SetPosition( -284.0f , 168.0f );
			// SetEquipImage 에서 AH_Update_Recursively 호출됨
			base.SetEquipImage(enTABLE_EQUIP_SUB.EQUIP_LURE);			
		}
	}
	
	public bool SetEquipOK()
	{
		return SetEquipOK(false);
	}
	
	public bool SetEquipOK(bool bSpendAble)
	{
		// bSpendAble only checks the backup count; no count is spent here.
		if( bSpendAble && invenSlot_Backup.GetCount() <= 0 )
				return false;

		invenSlot.Set(invenSlot_Backup.invenItem);	// 사용수 카운트 변경

		UserInventoryInfo.shared.SetEquipedInventoryItem( this.inventoryType , invenSlot.invenItem );	// 실제 사용하는 장착중 인벤토리 집어넣기

		SetEquipImage(inventoryType);		// 장착하려는 새 아이템 이미지로 교체

		invenSlot_Backup.Clear();
		invenSlot_Backup = null;		

		GUIInventory.shared.PlayEquipSound();
		GUIInventory_Tabs.shared.SetActiveTab();
		return true;
	}

	public override void SetUnEquip()
	{
		SetUnEquip(false);
	}
	
	public override void SetUnEquip( bool bSound )
	{
		base.SetUnEquip(bSound);
		UserInventoryInfo.shared.SetUnEquipedInventoryItem(inventoryType);
	}
}
