/// <summary>
/// Colour of a bonus fish group; RANDOM picks green or red.
/// </summary>
public enum enBONUS_FISH_GROUP_TYPE
{
	GREEN,
	RED,
	RANDOM,
}
