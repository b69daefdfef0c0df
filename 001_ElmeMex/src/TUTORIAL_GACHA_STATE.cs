/// <summary>
/// Step of the gacha tutorial.
/// </summary>
public enum TUTORIAL_GACHA_STATE
{
	NONE,
	GREETING,
	COMPLETE,
}
