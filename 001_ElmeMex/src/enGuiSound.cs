/// <summary>
/// GUI sound index in the sound table; 35 is the equip sound the inventory tabs play.
/// </summary>
public enum enGuiSound
{
	CLICK = 28,
	INVENTORY_EQUIP = 35,
}
