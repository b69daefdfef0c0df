/*
 * Finds the purchasable item info for a table ID. Two fixed IDs return the built-in coin and
 * titanium infos. Any other ID is divided by 100000000 to get its element type (501020003 gives
 * 5), and null comes back for a missing element or a type without item info.
 */
using UnityEngine;

public partial 	class BF2Table : MonoBehaviour
{
	//------------------------------------------------------------
	// 지정된 테이블ID 를 사용하는 구매가능한 유닛정보를 얻어냅니다.
	//------------------------------------------------------------
	public BF2TableElementItemInfo	GetItemInfo(uint tableID)
	{
		if(tableID==1000000)
			return itemInfo_Coin;
		if(tableID==1000003)
			return itemInfo_Titanium;
		
		TABLE_ELEMENT_TYPE	type	= (TABLE_ELEMENT_TYPE)(tableID/100000000);
		
		switch(type)
		{
		case TABLE_ELEMENT_TYPE.OBJ_ENV :
			BF2TableElementObjEnv envTable = GetElement_ENV(tableID);
			if(envTable==null)	return null;
			return envTable.ItemInfo;
			
		case TABLE_ELEMENT_TYPE.EQUIP :
			BF2TableElementEquip equipTable = GetElement_EQUIP(tableID);
			if(equipTable==null)	return null;
			return equipTable.ItemInfo;
			
		case TABLE_ELEMENT_TYPE.BF_STAGE :
			BF2TableElementStage stageTable = GetElement_STAGE(tableID);
			if(stageTable==null)	return null;
			return stageTable.ItemInfo;
		}
		
		return	null;
	}
}
