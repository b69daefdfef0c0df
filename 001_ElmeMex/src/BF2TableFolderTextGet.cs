using UnityEngine;
using System.Collections.Generic;

public partial 	class BF2Table : MonoBehaviour
{	private BF2TableElementItemInfo		itemInfo_Coin		= new BF2TableElementItemInfo();
	private BF2TableElementItemInfo		itemInfo_Titanium	= new BF2TableElementItemInfo();
	
	/// <summary>
	/// These are static, so their contents outlive any instance; Load clears both before refilling.
	/// </summary>
	public static Dictionary<int, uint[]>	dicItemsByCateogry = new Dictionary<int, uint[]>();
	public static Dictionary<uint, List<BF2GoodsInfo>> dicGoodsInfo = new Dictionary<uint, List<BF2GoodsInfo>>();
	
	
	/// 아이템들을 카테고리별로 가져온다
	public uint[]			GetItemsByCategory(int categoryCode)
	{
		if(dicItemsByCateogry.ContainsKey(categoryCode)==false) {
			return new uint[0];	// []의 형태로 넘겨줌. 아무것도 없을 때 null을 반환하지 않도록 함.
		}
		
		return dicItemsByCateogry[categoryCode];
	}
	/// 아이템들의 테이블을 카테고리별로 가져온다.
	public List<BF2TableElement>	GetTableItemsByCategory(int categoryCode)
	{
		return GetTableItemsByCategory(categoryCode, false);
	}
	
	/// <summary>
	/// Always excludes event items.
	/// </summary>
	public List<BF2TableElement>	GetTableItemsByCategory_Reverse(int categoryCode)
	{
		List<BF2TableElement> list = GetTableItemsByCategory(categoryCode, false);
		
		list.Reverse();
		
		return list;
	}
	
	/// <summary>
	/// Keeps the category order, skipping elements without item info and, unless addEvent is true,
	/// event items.
	/// </summary>
	public List<BF2TableElement>	GetTableItemsByCategory(int categoryCode, bool addEvent)
	{
		if(dicItemsByCateogry.ContainsKey(categoryCode) == false) {
			return null;
		}
			
		List<BF2TableElement>	list	= new List<BF2TableElement>();
		
		BF2TableElement			ele		= null;
		uint					eleId	= 0;
		for(int eleCnt=0; eleCnt<dicItemsByCateogry[categoryCode].Length; eleCnt++)
		{
			eleId	= dicItemsByCateogry[categoryCode][eleCnt];
			ele		= shared.GetElement(eleId);
			
			// 아이템 정보가 없을 때는 리스트에 포함시키지 않음.
			if(ele == null || ele.HasItemInfo == false)
				continue;
			
			// EVENT에 의한 리스트 활성화 처리, false일 때는 EVENT 포함하지 않음.
			if( (ele.ItemInfo.IsEvent==true) && (addEvent==false) )
				continue;
			
			list.Add(ele);
		}
		
		return list;
	}
}
