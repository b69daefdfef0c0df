/// <summary>
/// Values are explicit, 33 to 40. No member is 0, so a default value has no name.
/// </summary>
public enum enTOBY_STEAL_ANI
{
	SMILE = 33,		// smile animation with no idle;
	
	F_SWIM_COME = 34,
	F_SWIM_OUT = 35,
	F_SWIM = 36,
	
	B_SWIM_COME = 37,
	B_SWIM_OUT = 38,
	B_SWIM = 39,
	
	ESCAPE = 40,	// escape animation;
};
