/// <summary>
/// Progress of one achievement.
/// </summary>
public enum enACHIEVEMENT_STATE
{
	PROGRESSING,
	COMPLETE,
}
