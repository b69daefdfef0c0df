/// <summary>
/// Step of the ancient bait tutorial.
/// </summary>
public enum TUTORIAL_ANCIENT_MAKEBAIT_STATE
{
	NONE,
	TUTORIAL_START,
	GREETING,
	COMPLETE,
}
