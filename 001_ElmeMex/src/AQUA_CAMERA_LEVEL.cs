/// <summary>
/// Zoom level of the aquarium editor camera, 0 to 4 (five steps), cast to and from int.
/// Only the top level is named.
/// </summary>
public enum AQUA_CAMERA_LEVEL
{
	LV4_05 = 4,
}
