/*
 * Character tab for Brendan on the inventory panel, placed above Ariel's tab. The constructor
 * creates the icon, using the NOT frame when the character is unowned, and registers touch
 * handlers under key -69981, which Clear removes. Tapping an owned character makes it active
 * unless it was last played; tapping an unowned one shows its price in a yes/no dialog. Confirming
 * runs BuyCharacterOK, which sends a purchase packet when coins suffice or else offers the coin
 * shop, whose successful charge calls BuyCharacterOK again.
 */
using UnityEngine;

public class GUIInventory_Char_Tab_Brendan : GUIInventory_Char_Tab_Base
{
	public GUIInventory_Char_Tab_Brendan ( bool buyChar_ , BRENDAN_IDX brendanIdx ) 
	{
		buyChar = buyChar_;
		if( !buyChar )
			brendanIdx = BRENDAN_IDX.NOT;
		sprIcon = SpritePlay.CreateSpritePlay( GUIInventory.shared.GetPanel() , BF2FilePath.BUILTIN_INVENTORY+GUIInventory.InvenSprFile , (int)brendanIdx );
		sprIcon.SetPosition(new Vector2(-401.0f,-23.0f));

		InputControl.shared.ADD_DelegateMethod( new DelegateMethod_TouchBegin( TouchBegin ) , new DelegateMethod_TouchMove( TouchMove ) , new DelegateMethod_TouchEnd( TouchEnd ) , -69981 );
	}
	
	public bool TouchBegin ( Vector2 vLTPos , BF2Touch touch )
	{
		// Touches are refused while the pause screen is visible or the icon is inactive.
		if( GUIStagePause.shared != null && GUIStagePause.shared.GetbShow() )
			return false;
		if( sprIcon.IsActive() == false )
			return false;
		
		SERect boundaryRect;
		sprIcon.GetBoundaryRect(out boundaryRect);
		
		// The hit test uses the touch position as a screen rate against the icon's boundary
		// rectangle.
		if( boundaryRect.PtInRect(touch.GetLTScreenPositionRate()) )
		{
			GUIInventory.shared.PlayButtonSound();

			if( buyChar )
			{
				if (UserProfileInfo.shared.lastPlayedAngler != enANGLER.BRANDEN) {
					GUIInventory_Character.shared.SetActiveCharControlState( enANGLER.BRANDEN );
				}
			}
			else
			{
				BF2TableElementEquip invenTable = BF2Table.shared.GetElement_EQUIP(UserInventoryItemID.CHAR_BRENDAN);
				BF2TableElementString strTable = BF2Table.shared.GetElement_STRING( 401070030 );
				// The dialog opens only when the equip entry has item info and the string entry
				// exists; the price fills format slot 0.
				if( invenTable != null && invenTable.HasItemInfo && strTable != null ) {
					strTable.SetAppendFormatString(0, invenTable.ItemInfo.BuyPrice);
					GUIGlobalDialog.Create_YesNo( BuyCharacterOK ).Show(401070030, strTable.GetString() );
				}
			}
			
			// True is returned for any tap inside the icon, whichever branch ran.
			return true;
		}
		return false;
	}
	
	public void TouchMove ( Vector2 vLTPos , BF2Touch touch )
	{
		
	}
	public void TouchEnd ( Vector2 vLTPos , BF2Touch touch )
	{
		
	}
	
	public void SetControlState ( BRENDAN_IDX brendanIdx )
	{
		// An unowned character shows LOCK, ignoring the passed index.
		if( buyChar ) 
			sprIcon.SetMotion((int)brendanIdx);
		else
			sprIcon.SetMotion((int)BRENDAN_IDX.LOCK);
	}

	void BuyResult (enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1){
		if ( nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS) {
			
			BF2Sound.PlayBuyItem();
			
			BF2TableElementEquip invenTable = UserInventoryInfo.shared.GetTableEquipCharacter(enANGLER.BRANDEN);
			
			GUIGlobalDialog.Create_Confirm( null ).Show( 405060040 , BF2Table.shared.GetElement_STRING( 405060040 ).AppendFormat(0,invenTable.ItemInfo.EleStrName.GetString()) );
			
			// After a successful purchase, taps switch character instead of offering the purchase.
			buyChar = true;
			
			GUIInventory_Character.shared.SetActiveCharControlState( enANGLER.BRANDEN );
			
			// The coin use record is priced from equip entry 501010010 and saved locally only if
			// that entry and its ItemInfo exist.
			BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP( 501010010 );
			if (null != tableEquip && null != tableEquip.ItemInfo) {
				UserUseCoinDataInfo.shared.SetUseCoinResult(tableEquip.ItemInfo.BuyPrice);
				UserUseCoinDataInfo.shared.SaveToLocal();
			}
		}
	}

	public bool BuyCharacterOK()
	{
		BF2TableElementEquip buyingItem = UserInventoryInfo.shared.GetTableEquipCharacter(enANGLER.BRANDEN);
		// Coins below the price lead to the coin shop prompt; otherwise the goods code is sent
		// with BuyResult as callback.
		if(UserProfileInfo.shared.GetCoin() < buyingItem.ItemInfo.BuyPrice){ // 코인 부족
			GUIGlobalDialog.Create_YesNo( OnOpenCoinShopOK_BuyChar ).Show( 404070040 ); // "\\n꼬마 물고기가 부족합니다!\n꼬마물고기 매장 페이지로 이동하시겠습니까?"
		}
		else
		{
			PacketHandler_BuyGoods.BuyGoods(buyingItem.ItemInfo.GoodsCode, 0, BuyResult);
		}
		return true;
	}
	
	public bool OnOpenCoinShopOK_BuyChar ()
	{
		GUIInventory.shared.OnOpenCoinShopOK(CoinChargeResult);
		
		return true;
	}
	
	public void CoinChargeResult ( bool buyItem )
	{
		// A failed charge does nothing; success re-runs the coin check before buying.
		if( buyItem )
			BuyCharacterOK();
	}	

	public void Clear()
	{
		base.Clear();
		// Removes the handlers registered under -69981 after the base destroys the icon.
		InputControl.shared.DEL_DelegateMethod(-69981);
	}
}
