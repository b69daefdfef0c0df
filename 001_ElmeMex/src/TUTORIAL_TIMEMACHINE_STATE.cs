/// <summary>
/// Step of the time machine tutorial.
/// </summary>
public enum TUTORIAL_TIMEMACHINE_STATE
{
	NONE,
	GREETING,
	COMPLETE,
}
