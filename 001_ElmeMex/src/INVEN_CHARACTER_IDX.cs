/// <summary>
/// Action motion of each angler in UI_SELECT_CHR.ANI (and its Halloween copy), as the
/// animation index; GUIInventory_Char_Image.SetMotionImage maps JOE to 4.
/// </summary>
public enum INVEN_CHARACTER_IDX
{
	BRENDAN_ACTION = 1,
	JOE_ACTION = 4,
	ARIEL_ACTION = 7,
}
