/// <summary>
/// Motion of an inventory tab in CHARACTER_INVENTORY.ISP; the value is the motion index.
/// </summary>
public enum INVENTORY_TAB_STATE
{
	IDX_NOT = 2,
	IDX_NORMAL = 3,
	IDX_ACTIVE = 4,
}
