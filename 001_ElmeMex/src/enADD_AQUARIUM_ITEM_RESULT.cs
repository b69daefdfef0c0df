/// <summary>
/// Result of adding a bought item to the aquarium inventory.
/// </summary>
public enum enADD_AQUARIUM_ITEM_RESULT
{
	SUCCESS,
	MOVE_OTHER_AQUARIUM,
	AQUARIUM_INVENTORY_FULL,
}
