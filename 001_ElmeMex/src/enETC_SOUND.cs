/// <summary>
/// ETC sound index in the sound table.
/// </summary>
public enum enETC_SOUND
{
	QUICK_MATCH = 13,
}
