/// <summary>
/// Sound a dialog button plays when pressed.
/// </summary>
public enum BUTTON_SOUND
{
	NONE,
	OK,
	NO,
	ETC,
}
