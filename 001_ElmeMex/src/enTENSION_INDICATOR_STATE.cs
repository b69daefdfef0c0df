/// <summary>
/// Animation index in UI_TENSION_INDICATOR.ANI; 1 to 3 blink at 4, 3 and 2 o'clock.
/// </summary>
public enum enTENSION_INDICATOR_STATE
{
	WHITE_TO_RED = 0,
	BLINK_BY_4 = 1,
	BLINK_BY_3 = 2,
	BLINK_BY_2 = 3,
	RED = 4,
}
