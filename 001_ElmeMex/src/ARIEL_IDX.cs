/// <summary>
/// Motion of Ariel's character tab in CHARACTER_INVENTORY.ISP; the value is the motion index.
/// </summary>
public enum ARIEL_IDX
{
	NOT = 8,
	NORMAL = 9,
	ACTIVE = 10,
	LOCK = 11,
}
