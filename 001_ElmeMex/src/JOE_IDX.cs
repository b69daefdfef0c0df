/// <summary>
/// Motion of Joe's character tab in CHARACTER_INVENTORY.ISP; the value is the motion index.
/// </summary>
public enum JOE_IDX
{
	NOT = 5,
	NORMAL = 6,
	ACTIVE = 7,
}
