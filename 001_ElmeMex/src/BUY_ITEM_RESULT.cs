/// <summary>
/// Result of buying an inventory tab.
/// </summary>
public enum BUY_ITEM_RESULT
{
	SUCCESS,
	INVEN_FULL,
	NOT_COIN,
	ERROR,
}
