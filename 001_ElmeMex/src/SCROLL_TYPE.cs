/// <summary>
/// Direction a GUIScroll list scrolls in.
/// </summary>
public enum SCROLL_TYPE
{
	VERTICAL,
}
