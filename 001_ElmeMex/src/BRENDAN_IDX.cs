/// <summary>
/// Motion of Brendan's character tab in CHARACTER_INVENTORY.ISP; the value is the motion index.
/// </summary>
public enum BRENDAN_IDX
{
	NOT = 12,
	NORMAL = 13,
	ACTIVE = 14,
	LOCK = 17,
}
