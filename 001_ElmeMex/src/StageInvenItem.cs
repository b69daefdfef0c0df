#region Assets [RULE] : ROOT 기준 상대적인 경로 사용
/// 비비비
/// 주석 영문으로 작성
/// classes, structs - UpperCamelCase
/// variables,functions - lowerCamelCase
/// add comments [/// for doc comment language][// for inline comment]
#endregion

using UnityEngine;
using System;

#region LUA_EXPORT_UNITY [uint:GetInvenItem]
#endregion

/// <summary>
/// Applies equipped items and keeps one merged stat table built from every applied equipment slot
/// plus enchant, fish, angler and level bonuses; other code reads it through
/// GetTableEquipFeatureMerge.
/// </summary>
public class StageInvenItem : MonoBehaviour
{
	public static StageInvenItem shared;
	/// <summary>
	/// Float item id seen at the last rebuild; a change triggers a float reload.
	/// </summary>
	uint prevFixedUpdate_float;
	BF2TableElementEquip tableEquipEffect_Merge = new BF2TableElementEquip();

	void Awake()
	{
		StageInvenItem.shared = this;
		BF2TableElementEquip tableElement = null;
		
		// Only the pole, line, float, reel and wood charm slots are applied here, each with bInit
		// true so current stamina is not rescaled.
		tableElement = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
		if(tableElement != null)
			this.ApplyItem(tableElement, true);
		
		tableElement = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);
		if(tableElement != null)
			this.ApplyItem(tableElement, true);

		tableElement = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_FLOAT);
		if(tableElement != null)
			this.ApplyItem(tableElement, true);

		tableElement = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.EQUIP_REEL);
		if(tableElement != null)
			this.ApplyItem(tableElement, true);

		tableElement = UserInventoryInfo.shared.GetActiveEquipItemID(enTABLE_EQUIP_SUB.CHARM_WOOD);
		if(tableElement != null)
			this.ApplyItem(tableElement, true);
		
	}


	void ApplyUserFood(BF2TableElementEquip tableUserFood)
	{
		// [L3-2812] <BUG> 음식 효과 씬온리
		if(StageInvenItem.shared == null) return;
		
		float merge = StageInvenItem.shared.GetTableEquipFeatureMerge().TotalStamina;
		// Recovery is a percentage of merged total stamina: with 200 total and RecoverStamina 25,
		// 50 stamina is added.
		float staminaAdd = merge * (tableUserFood.RecoverStamina / 100.0f);
		ProAngler.shared.AddStamina(staminaAdd);
	}
	
	void ApplyGuideBook()
	{
		UserStagePlayingData.shared.GetPlayingData().bGuideBook = true;

		if(EffectFishGroup.shared != null)
			EffectFishGroup.shared.ShowFishGroup();

		GUIGlobalDialog.Create_Confirm(null).Show(401060460);
	}

	/// <summary>
	/// Forwards with bInit false, so stamina is rescaled to any new maximum.
	/// </summary>
	public void ApplyItem(BF2TableElementEquip tableEquip)
	{
		ApplyItem(tableEquip, false);
	}
	
	public void ApplyItem(BF2TableElementEquip tableEquip, bool bInit)
	{
		// A null item skips the switch but still rebuilds the merged stats and rescales stamina.
		if(tableEquip != null)
		{
			Debug.Log("ApplyItem - " + tableEquip.ItemInfo.EleStrName.GetString() + " - " + tableEquip.GetEquipSub());
			switch(tableEquip.GetEquipSub())
			{
			case enTABLE_EQUIP_SUB.FOOD_USER:
				ApplyUserFood(tableEquip);
				break;
			case enTABLE_EQUIP_SUB.GUIDE_BOOK:
				ApplyGuideBook();
				// Only the guide book case saves the playing data locally here.
				UserStagePlayingData.shared.SaveToLocal();
				break;	
			case enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE:
				UserStagePlayingData.shared.applyItem_FishingRod = tableEquip.UIID;

				if(ProAngler.shared != null)
				{
					// Any existing enchant effect is destroyed before one is built for the newly
					// applied pole.
					if(ProAngler.shared.effectEncahnt != null)
					{
						ProAngler.shared.effectEncahnt.Destroy();
						ProAngler.shared.effectEncahnt = null;
					}
					
					UserInvenItem equipInven = UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE); 
					if(null != equipInven)
					{
						if(0 < equipInven.enchantCount)
						{
							enEFFECT_ENCHANT_TYPE enchantType = enEFFECT_ENCHANT_TYPE.YELLOW; 
							// 1~5 녹색, 6~10 적색, 11~15 보라색
							if(equipInven.enchantCount <= 5)
								enchantType = enEFFECT_ENCHANT_TYPE.GREEN; 
							else if(equipInven.enchantCount <= 10)
								enchantType = enEFFECT_ENCHANT_TYPE.RED; 
							else
							{
								enchantType = enEFFECT_ENCHANT_TYPE.VIOLET; 
								if(15 <= equipInven.enchantCount)
								{
									// A count of 15 or more is written back to the inventory item
									// as 15.
									equipInven.enchantCount = 15;
								}
							}
							
							// Lamp speed drops by 0.004 per step within each band of five: count 7
							// gives 7%5 = 2 and 0.016, counts 5 or 10 give 0.004.
							float fLampSpd = 0.024f - (0.004f * ((equipInven.enchantCount%5 == 0) ? 5 : equipInven.enchantCount%5));
							if(fLampSpd <= 0.004f) fLampSpd = 0.004f;
							ProAngler.shared.effectEncahnt = new EffectEnchant(ProAngler.shared.animationPlay, BF2FilePath.EFFECT +"EFFECT_UPGRADE_ROD.ANI", 2000, fLampSpd, enchantType);
						}
						else
						{
							// 기본 무색 인챈트
							ProAngler.shared.effectEncahnt = new EffectEnchant(ProAngler.shared.animationPlay, BF2FilePath.EFFECT +"EFFECT_UPGRADE_ROD.ANI", 2000, 0.02f, enEFFECT_ENCHANT_TYPE.YELLOW);
						}
					}
				}
			break;
			case enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE:
				UserStagePlayingData.shared.applyItem_FishingGut  = tableEquip.UIID;
			break;
			case enTABLE_EQUIP_SUB.EQUIP_FLOAT:
				UserStagePlayingData.shared.applyItem_Float       = tableEquip.UIID;
			break;
			case enTABLE_EQUIP_SUB.EQUIP_LURE:
				UserStagePlayingData.shared.applyItem_Lure        = tableEquip.UIID;
			break;
			case enTABLE_EQUIP_SUB.EQUIP_REEL:
				UserStagePlayingData.shared.applyItem_Reel        = tableEquip.UIID;
			break;
			case enTABLE_EQUIP_SUB.CHARM_WOOD:
				UserStagePlayingData.shared.applyItem_Charm = tableEquip.UIID;
				break;
			case enTABLE_EQUIP_SUB.EQUIP_GLOVES:
				UserStagePlayingData.shared.applyItem_Gloves = tableEquip.UIID;
				break;
			case enTABLE_EQUIP_SUB.EQUIP_SHOES:
				UserStagePlayingData.shared.applyItem_Shoes = tableEquip.UIID;
				break;
			}
		}		

		// Rebuilding the merged table first makes TotalStamina below reflect the item just
		// applied.
		FixedUpdate();

			

		if(!bInit)
		{
			float equipProperty = tableEquipEffect_Merge.TotalStamina;
			float maxStamina = UserStagePlayingData.shared.GetPlayingData().staminaMax;
			// When the maximum changes, stamina keeps its ratio clamped to 0..1: 50 of 100 with a
			// new maximum of 120 becomes 60 of 120.
			if(maxStamina != equipProperty)
			{
				float currentStaminaRate = UserStagePlayingData.shared.GetPlayingData().stamina / maxStamina;
				if(currentStaminaRate >= 1) currentStaminaRate = 1;
				if(currentStaminaRate <= 0) currentStaminaRate = 0;
				UserStagePlayingData.shared.GetPlayingData().stamina = equipProperty * currentStaminaRate;
				UserStagePlayingData.shared.GetPlayingData().staminaMax = equipProperty;
			}
		}
	}


		
	
    public BF2TableElementEquip GetTableEquipFeatureMerge()
    {
		return tableEquipEffect_Merge;
    }

	/// <summary>
	/// The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
	/// </summary>
    public void FixedUpdate()
    {
		// Also called directly from ApplyItem; the float model is reloaded only when the applied
		// float id differs from the last rebuild.
		if(prevFixedUpdate_float != UserStagePlayingData.shared.applyItem_Float )
		{
			ProAngler.shared.LoadFloat( false );
		}
		
		// Starting from a fresh table on every call keeps the += bonuses below from piling up
		// across calls.
		tableEquipEffect_Merge = new BF2TableElementEquip();
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_FishingRod));
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_FishingGut)	);
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Reel)		);
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Float)		);
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Charm)		);
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Lure)		);
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Gloves)		);
		tableEquipEffect_Merge.Merge( BF2Table.shared.GetElement_EQUIP(UserStagePlayingData.shared.applyItem_Shoes)		);
			
		// 낚시대 인챈트 값 계산
		UserInvenItem inven = UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE); 
		if(null != inven && 0 < inven.enchantCount)
		{
			// Enchant count 1 maps to table row 0 and counts of 15 or more to row 14; the pole row
			// adds iMin to reeling tension and iMax to casting range.
			int	enchantStep = inven.enchantCount - 1;
			if(enchantStep <= 0) enchantStep = 0;
			if(14 <= enchantStep) enchantStep = 14;
			TableElementDataRangeInt enchantOptions = (TableElementDataRangeInt)BF2Table.shared.GetElement_DATA(603000110).datas[enchantStep];  
			tableEquipEffect_Merge.ReelingTension += enchantOptions.iMin;
			tableEquipEffect_Merge.CastingRange += enchantOptions.iMax;
		}
		
		// 릴 인챈트 최대체력 증가
		inven = UserInventoryInfo.shared.GetEquipInvenItem(enTABLE_EQUIP_SUB.EQUIP_REEL); 
		if(null != inven && 0 < inven.enchantCount)
		{
			int	enchantStep = inven.enchantCount - 1;
			if(enchantStep <= 0) enchantStep = 0;
			if(14 <= enchantStep) enchantStep = 14;
			TableElementDataRangeInt enchantOptions = (TableElementDataRangeInt)BF2Table.shared.GetElement_DATA(603000120).datas[enchantStep];  
			// For the reel, theme 301 takes iMax as the fish stamina bonus and other themes take
			// iMin.
			if(UserProfileInfo.shared.theme == 301) // 불량 테마
				tableEquipEffect_Merge.FishStamina += enchantOptions.iMax;
			else
				tableEquipEffect_Merge.FishStamina += enchantOptions.iMin;
		}

		// 낚시어 몬스터 장비 보너스
		if(SmartFish.shared != null)
		{
			if(SmartFish.shared.userFishInfo.GetTable() != null)
			{
				tableEquipEffect_Merge.ReelingTension += SmartFish.shared.userFishInfo.GetTable().addTension;
			}
		}

		// The angler's own bonuses are added only when an angler exists.
		if(ProAngler.shared != null)
		tableEquipEffect_Merge.ReelingTension += ProAngler.shared.anglerData.reelingTension;

		if(ProAngler.shared != null)
		tableEquipEffect_Merge.FishStamina += ProAngler.shared.anglerData.fishStamina;

		if(ProAngler.shared != null)
		tableEquipEffect_Merge.GoldenFish += ProAngler.shared.anglerData.goldenfish;

		if(ProAngler.shared != null)
		tableEquipEffect_Merge.TotalStamina += ProAngler.shared.anglerData.stamina;

		if(ProAngler.shared != null)
		tableEquipEffect_Merge.Groggy += ProAngler.shared.anglerData.groggy;


		// Level bonuses merge last, before the minimum values below are enforced.
		tableEquipEffect_Merge.Merge(UserProfileInfo.shared.GetBonusEquipValueByLevel());

		// 혹시나 기본값...
		if(tableEquipEffect_Merge.BreakPointCount == 0) tableEquipEffect_Merge.BreakPointCount = 1;
		// After all merges, a zero BreakPointCount has become 1 and BreakPointRecover is floored
		// at 30 here.
		if(tableEquipEffect_Merge.BreakPointRecover < 30) tableEquipEffect_Merge.BreakPointRecover = 30;
		
		// Stored last so the next call can tell whether the float changed.
		prevFixedUpdate_float = UserStagePlayingData.shared.applyItem_Float;
    }
    
    public void ApplyItem(uint itemID)
    {
    	// Resolves the id through BF2Table and applies it with bInit false.
    	ApplyItem( BF2Table.shared.GetElement_EQUIP(itemID) );
    }

	/// <summary>
	/// 장비 아이템 중 특정 타입에 해당하는 현재 내용물이 비어있는 경우, 리스트에서 해당 타입으로 가장 최근에 구매한 아이템이 있는지 조사/적용
	/// </summary>
	public bool AutoUseEquipItemByType(enTABLE_EQUIP_SUB equipType)
	{
		// [L3-6982] <BUG> 낚시에서 절전모드
		if(BF2SceneLevel.shared.CurrentScene.Contains(SCENE_LEVEL_NAME.STAGE) && StageManager.shared.bMinigame == false && UserStagePlayingData.shared.isValidateEquipByType(equipType) == false )
		{
			// Acts only in the stage scene, outside minigames, when the slot's equip is no longer
			// valid; the active item is applied if UseEquipItemCount succeeds, otherwise
			// ApplyItem(null) only rebuilds stats and false is returned.
			BF2TableElementEquip equipItem = UserInventoryInfo.shared.GetActiveEquipItemID(equipType);
			if( UserInventoryInfo.shared.UseEquipItemCount(equipType) )
			{
				StageInvenItem.shared.ApplyItem(equipItem);
				return true;
			}
			else
			{
				StageInvenItem.shared.ApplyItem(null);
				return false;
			}
		}
		return false;
	}

	void OnDestroy()
	{
		StageInvenItem.shared = null;
	}
}
