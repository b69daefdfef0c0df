/*
 * Character tab for Ariel on the inventory panel. The constructor places the icon and registers
 * touch handlers under key -69982, which Clear removes. A tap on an owned character switches to
 * it; on an unowned one it shows a yes/no price dialog whose confirm runs BuyCharacterOK, which
 * either sends the purchase or offers the coin shop, and a successful coin charge retries the
 * purchase. BuyResult marks the character owned on success.
 */
using UnityEngine;

public class GUIInventory_Char_Tab_Ariel : GUIInventory_Char_Tab_Base
{
	public GUIInventory_Char_Tab_Ariel ( bool buyChar_ , ARIEL_IDX arielIdx ) 
	{
		buyChar = buyChar_;
		// An unbought character always shows the NOT frame, whatever index is passed.
		if( !buyChar )
			arielIdx = ARIEL_IDX.NOT;
		sprIcon = SpritePlay.CreateSpritePlay( GUIInventory.shared.GetPanel() , BF2FilePath.BUILTIN_INVENTORY+GUIInventory.InvenSprFile , (int)arielIdx );
		sprIcon.SetPosition(new Vector2(-401.0f,-97.0f));
		
		InputControl.shared.ADD_DelegateMethod( new DelegateMethod_TouchBegin( TouchBegin ) , new DelegateMethod_TouchMove( TouchMove ) , new DelegateMethod_TouchEnd( TouchEnd ) , -69982 );
	}
	
	public bool TouchBegin ( Vector2 vLTPos , BF2Touch touch )
	{
		// Taps are ignored while the pause screen is shown or the tab is inactive.
		if( GUIStagePause.shared != null && GUIStagePause.shared.GetbShow() )
			return false;
		if( sprIcon.IsActive() == false )
			return false;

		SERect boundaryRect;
		sprIcon.GetBoundaryRect(out boundaryRect);

		if( boundaryRect.PtInRect(touch.GetLTScreenPositionRate()) )
		{
			GUIInventory.shared.PlayButtonSound();

			if( buyChar )
			{
				// Tapping the angler already last played only plays the sound.
				if (UserProfileInfo.shared.lastPlayedAngler != enANGLER.ARIEL) 
					GUIInventory_Character.shared.SetActiveCharControlState( enANGLER.ARIEL );
			}
			else
			{
				BF2TableElementEquip invenTable = BF2Table.shared.GetElement_EQUIP(UserInventoryItemID.CHAR_ARIEL);
				BF2TableElementString strTable = BF2Table.shared.GetElement_STRING( 401070030 );

				if( invenTable != null && invenTable.HasItemInfo && strTable != null ) {
					strTable.SetAppendFormatString(0, invenTable.ItemInfo.BuyPrice);
					GUIGlobalDialog.Create_YesNo( BuyCharacterOK ).Show(401070030, strTable.GetString() );
				}
			}
			// Any tap inside the icon returns true, even when no dialog opens because a table
			// entry is missing.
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

	public void SetControlState ( ARIEL_IDX arielIdx )
	{
		// Without ownership the LOCK frame is shown regardless of the argument.
		if( buyChar ) 
			sprIcon.SetMotion((int)arielIdx);
		else
			sprIcon.SetMotion((int)ARIEL_IDX.LOCK);
	}

	void BuyResult (enPACKET_HANDLER_BUY_GOODS_RESULT nResult, object param1){
		if ( nResult == enPACKET_HANDLER_BUY_GOODS_RESULT.SUCCESS) {
			
			BF2Sound.PlayBuyItem();
			
			BF2TableElementEquip invenTable = UserInventoryInfo.shared.GetTableEquipCharacter(enANGLER.ARIEL);
			
			GUIGlobalDialog.Create_Confirm( null ).Show( 405060040 , BF2Table.shared.GetElement_STRING( 405060040 ).AppendFormat(0,invenTable.ItemInfo.EleStrName.GetString()) );
			
			// Once set, later taps switch character instead of opening the purchase dialog.
			buyChar = true;
			
			GUIInventory_Character.shared.SetActiveCharControlState( enANGLER.ARIEL );
			
			// The coin use record takes its price from equip entry 501010020 and is saved locally
			// only when that entry and its ItemInfo exist.
			BF2TableElementEquip tableEquip = BF2Table.shared.GetElement_EQUIP( 501010020 );
			if (null != tableEquip && null != tableEquip.ItemInfo) {
				UserUseCoinDataInfo.shared.SetUseCoinResult(tableEquip.ItemInfo.BuyPrice);
				UserUseCoinDataInfo.shared.SaveToLocal();
			}
		}
	}
	
	public bool BuyCharacterOK()
	{
		BF2TableElementEquip buyingItem = UserInventoryInfo.shared.GetTableEquipCharacter(enANGLER.ARIEL);
		// A coin total below the price opens the coin shop prompt instead of buying.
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
		// Only a successful charge retries, and the retry checks coins again.
		if( buyItem )
			BuyCharacterOK();
	}


	public void Clear()
	{
		base.Clear();
		// The key must match the one registered in the constructor.
		InputControl.shared.DEL_DelegateMethod(-69982);
	}
}
