/// <summary>
/// Property an item's table info may carry.
/// </summary>
public enum ITEMINFO_PROPERTY
{
	EVENT,
	GIFT,
	HOTITEM,
	NEWITEM,
	SPEND,
}
