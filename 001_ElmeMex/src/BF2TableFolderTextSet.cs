/*
 * Groups item and count entries by goods code in the static dicGoodsInfo. Element loaders append
 * to it while the table loads, and the lookup returns null for an unknown code.
 */
using UnityEngine;
using System.Collections.Generic;

public partial 	class BF2Table : MonoBehaviour
{
	public void AddGoodsInfo(uint goodsCode, uint itemCode, uint count)
	{
		if(dicGoodsInfo.ContainsKey(goodsCode) == false )
			dicGoodsInfo.Add(goodsCode, new List<BF2GoodsInfo>());
		
		dicGoodsInfo[goodsCode].Add( new BF2GoodsInfo(itemCode, count) );
	}
	
	public List<BF2GoodsInfo> GetGoodsInfo(uint goodsCode)
	{
		if( dicGoodsInfo.ContainsKey(goodsCode) == false )
			return null;

		return dicGoodsInfo[goodsCode];
	}
}
