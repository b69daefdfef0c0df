/// <summary>
/// Step of the ancient bait tutorial.
/// </summary>
public enum TUTORIAL_ANCIENT_MAKEBAIT_STATE
{
	NONE,
	// Before the greeting: the state the tutorial starts in and is reset to.
	TUTORIAL_START = NONE,
	GREETING,
	COMPLETE,
}
