/// <summary>
/// Animation index in EFFECT_FIREWORKS.ANI.
/// </summary>
public enum enEFFECT_FIREWORKS
{
	TOP_DOWN,
	GROW,
}
