/// <summary>
/// GUI sound index in the sound table; 28 and 33 are the ones BF2Sound plays for a button and a buy.
/// </summary>
public enum enGUI_CLIP
{
	BUTTON_PUSH = 28,
	X_BUTTON = 29,
	MONEY = 33,
}
