/// <summary>
/// Stage table ids: theme 301, stage n is 301010000 + n * 10.
/// </summary>
public enum enSTAGE_CODE
{
	PIER_SHIN_2 = 301010020,
	PIER_SHIN_5 = 301010050,
	LOST_VILLIAGE_7 = 301010070,
}
