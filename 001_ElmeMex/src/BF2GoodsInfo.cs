/*
 * Pairs an item code with a quantity, both set once through the constructor.
 */
using UnityEngine;

public class BF2GoodsInfo
{
	uint itemCode;
	uint count;
	
	public BF2GoodsInfo(uint itemCode_, uint count_)
	{
		itemCode = itemCode_;
		count = count_;
	}
	
	public uint ItemCode 
	{ 
		get { return itemCode; }
	}
	
	public uint Count
	{
		get { return count; }
	}
}
