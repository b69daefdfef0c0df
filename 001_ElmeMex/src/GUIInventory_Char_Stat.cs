/*
 * Shows five stat lines for an angler on the inventory panel. The constructor creates the labels
 * and stacks them with a step taken from the table font size. FixedUpdate adds the stats of the
 * active pole, line, float, reel, wood charm and lure, the level bonus, pole and reel enchant
 * bonuses and the angler's base data, and writes each result into format slot 0 of its label.
 * Clear destroys the labels, so FixedUpdate must not run after it.
 */
using UnityEngine;

public class GUIInventory_Char_Stat
{
	private SETextMesh_Play textTension;
	private SETextMesh_Play textCasting;
	private SETextMesh_Play textFishStamina;
	private SETextMesh_Play textUpgrade;
	private SETextMesh_Play textGoldenfish;

	public GUIInventory_Char_Stat()
	{
		textTension = SETextMesh_Play.CreateTextMeshPlay( GUIInventory.shared.GetPanel() , 405040180 );
		// Row step is twice the font size plus 7; a font size of 20 gives 47.
		float yOffSet = textTension.textMesh.GetTable().fontSize*2 + 7.0f;

		// With a step of 47 the first row sits at -129.25, and the next rows land at -82.25,
		// -35.25, 35.25 and 82.25.
		textTension.SetPosition( -150.0f , -(yOffSet*5.5f)/2.0f );
		textCasting = SETextMesh_Play.CreateTextMeshPlay( GUIInventory.shared.GetPanel() , 405040190 );
		textCasting.SetPosition( -150.0f , textTension.GetPosition().y+yOffSet );
		textFishStamina = SETextMesh_Play.CreateTextMeshPlay( GUIInventory.shared.GetPanel() , 405040200 );
		textFishStamina.SetPosition( -150.0f , textCasting.GetPosition().y+yOffSet );
		textUpgrade = SETextMesh_Play.CreateTextMeshPlay( GUIInventory.shared.GetPanel() , 405040210 );
		// A step and a half here leaves an extra gap before the last two rows.
		textUpgrade.SetPosition( -150.0f , textFishStamina.GetPosition().y+yOffSet*1.5f );
		textGoldenfish = SETextMesh_Play.CreateTextMeshPlay( GUIInventory.shared.GetPanel() , 405040220 );
		textGoldenfish.SetPosition( -150.0f , textUpgrade.GetPosition().y+yOffSet );
	}
	
	public void FixedUpdate ( enANGLER angler )
	{
		BF2TableElementEquip statTotal;
		// A new object on each call keeps merged stats from piling up across updates.
		statTotal = new BF2TableElementEquip();
		
		statTotal.Merge(UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE));
		statTotal.Merge(UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE));
		statTotal.Merge(UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FLOAT));
		statTotal.Merge(UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_REEL));
		statTotal.Merge(UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.CHARM_WOOD));
		statTotal.Merge(UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_LURE));
		statTotal.Merge(UserProfileInfo.shared.GetBonusEquipValueByLevel());


		// 낚싯대 강화 스텟 적용
		UserInvenItem invenItem = UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
		if( invenItem != null && invenItem.enchantCount > 0 )
		{
			// Enchant count 1 maps to row 0; counts above 15 are clamped to row 14.
			int idx = invenItem.enchantCount - 1;
			if( idx <= 0 )
				idx = 0;
			if( idx >= 14 )
				idx = 14;
			
			TableElementDataRangeInt rangeData = BF2Table.shared.GetElement_DATA(603000110).datas[idx] as TableElementDataRangeInt;
			// The row's iMin is added to tension and its iMax to casting range.
			statTotal.ReelingTension += rangeData.iMin;
			statTotal.CastingRange += rangeData.iMax;
		}


		AnglerInfoData data = AnglerInfo.shared.GetAnglerInfo(angler);
		// The absolute value is shown, so a negative total appears positive.
		textTension.textMesh.SetAppendFormatInTable(0, Mathf.Abs(statTotal.ReelingTension + data.reelingTension));

		// 100 % 지점일때 화면에 캐스팅되는 최대 거리(화면 대각선 픽셀 * 픽셀을 feet로 변환)
		float halfX = 0.5f * CELL_SIZE.MAX_DISTANCE_X;
		// The Y half is doubled, so the vector is half the X distance by the full Y distance.
		float halfY = 0.5f * CELL_SIZE.MAX_DISTANCE_Y * 2.0f;
		float maxDist = new Vector2( halfX , halfY).magnitude * CELL_SIZE.PIXEL_TO_FEET;

		// 피트 값 (캐릭터 고유 value + 장비 값) * 미터 값 (meter의 경우는 미터변환상수를 곱해줌)
		float castingMeter = maxDist * ( ( data.maxDistance + statTotal.CastingRange ) / 100.0f );
		// English keeps feet; any other language converts to meters.
		if( BF2TableElementString.CurrentLanguage != STRING_LANGUAGE.ENGLISH )
			castingMeter *= CELL_SIZE.FEET_TO_METER;
		
		textCasting.textMesh.SetAppendFormatInTable(0,castingMeter);

		
		// 릴 강화 스텟 추가
		UserInvenItem reelInvenItem = UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_REEL);
		if( reelInvenItem != null && reelInvenItem.enchantCount > 0 )
		{
			int reelIdx = reelInvenItem.enchantCount - 1;
			if( reelIdx <= 0 )
				reelIdx = 0;
			if( reelIdx >= 14 )
				reelIdx = 14;
			
			TableElementDataRangeInt rangeData = BF2Table.shared.GetElement_DATA(603000120).datas[reelIdx] as TableElementDataRangeInt;
			// The reel bonus gives two values, the iMax sum first: base 100, equipment 20, iMax 10
			// and iMin 5 show 130 and 125.
			textFishStamina.textMesh.SetAppendFormatInTable(0, data.fishStamina + statTotal.FishStamina + rangeData.iMax , data.fishStamina + statTotal.FishStamina + rangeData.iMin);
		}
		else
		{
			// Without a reel enchant both slots get the same sum.
			textFishStamina.textMesh.SetAppendFormatInTable(0,data.fishStamina + statTotal.FishStamina,data.fishStamina + statTotal.FishStamina);
		}
		
		textUpgrade.textMesh.SetAppendFormatInTable(0,data.upgradeGrade + statTotal.UpgradeMastery);
		textGoldenfish.textMesh.SetAppendFormatInTable(0,data.goldenfish + statTotal.GoldenFish);
	}
	
	public void Clear()
	{
		// Each label is destroyed and nulled, so a second Clear does nothing.
		if( textTension != null )
		{
			textTension.Destroy();
			textTension = null;
		}
		if( textCasting != null )
		{
			textCasting.Destroy();
			textCasting = null;
		}
		if( textFishStamina != null )
		{
			textFishStamina.Destroy();
			textFishStamina = null;
		}
		if( textUpgrade != null )
		{
			textUpgrade.Destroy();
			textUpgrade = null;
		}
		if( textGoldenfish != null )
		{
			textGoldenfish.Destroy();
			textGoldenfish = null;
		}
	}
}
