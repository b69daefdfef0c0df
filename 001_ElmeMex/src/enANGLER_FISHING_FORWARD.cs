/// <summary>
/// Rod pull along the line. Compared as an int with enSMART_FISH_SHAKE: FORWARD answers UP,
/// BACK answers DOWN.
/// </summary>
public enum enANGLER_FISHING_FORWARD
{
	NONE = 0,
	FORWARD = 1,
	BACK = 2,
}
