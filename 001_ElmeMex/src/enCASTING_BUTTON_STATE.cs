/// <summary>
/// State of the casting button, in the order it runs through them.
/// </summary>
public enum enCASTING_BUTTON_STATE
{
	NONE,
	READYTOCAST_IN,
	READYTOCAST_TOUCH,
	READYTOCAST_FADEOUT,
	CAST_FADEIN,
	CAST_IN,
	CAST_TOUCH,
	CAST_OUT,
}
