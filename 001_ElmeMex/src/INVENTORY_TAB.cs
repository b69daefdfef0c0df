/// <summary>
/// Inventory tab index; tab 0 is always owned and COUNT is the number of tabs.
/// </summary>
public enum INVENTORY_TAB
{
	INVENTORY_2 = 1,
	INVENTORY_3 = 2,
	INVENTORY_4 = 3,
	COUNT = 4,
}
