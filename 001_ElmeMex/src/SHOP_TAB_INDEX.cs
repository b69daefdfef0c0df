/// <summary>
/// Main tab of the shop.
/// </summary>
public enum SHOP_TAB_INDEX
{
	NONE,
	ITEM,
	MAP,
	MEMBERS,
	AQUARIUM,
	BANK,
}
