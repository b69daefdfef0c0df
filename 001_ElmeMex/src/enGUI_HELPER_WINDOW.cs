/// <summary>
/// Motion index in UI_POPUP_WINDOW.ISP, as GUIGlobalDialog uses them.
/// </summary>
public enum enGUI_HELPER_WINDOW
{
	EDGE = 0,
	SIDE = 1,
	MAIN = 2,
}
