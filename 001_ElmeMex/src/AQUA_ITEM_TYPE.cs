/// <summary>
/// Kind of an aquarium item, read from its table id prefix (1401, 1402, 1403, 1405, 1406).
/// </summary>
public enum AQUA_ITEM_TYPE
{
	NONE,
	OBJECT,
	BG,
	PATTERN_OBJECT,
	SHINE,
	AQUA_MANAGER,
}
