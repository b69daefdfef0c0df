/// <summary>
/// Fade the whole-screen fader is running.
/// </summary>
public enum enENTIRE_FADE_METHOD
{
	NONE,
	IN,
	OUT,
}
