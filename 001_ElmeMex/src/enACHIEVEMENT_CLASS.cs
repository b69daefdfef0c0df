/// <summary>
/// Class of an achievement: its table id's fourth and fifth digits minus one.
/// </summary>
public enum enACHIEVEMENT_CLASS
{
	BASIC,
	BRONZE,
	SILVER,
	GOLD,
}
