/// <summary>
/// Values are implicit, 0 to 2, so JUST_TIMING is the default value.
/// </summary>
public enum enTIMING_EFFECT_ANI
{
	JUST_TIMING,		// just timing effect animation;
	GOOD_TIMING,	// good timing effect animation;
	BAD_TIMING,		// bad timing effect animation;
};
