/// <summary>
/// Colour of the enchant sparkle; each colour is the first of its three clips in the effect file.
/// </summary>
public enum enEFFECT_ENCHANT_TYPE
{
	YELLOW = 0,
	GREEN = 3,
	RED = 6,
	VIOLET = 9,
}
