/// <summary>
/// Blink state of an aquarium UI button: NOT keeps it still, SHOW blinks it, HIDE leaves it out.
/// </summary>
public enum UI_ICON_FLAG
{
	NOT,
	SHOW,
	HIDE,
}
