/// <summary>
/// Step of the strengthen tutorial.
/// </summary>
public enum TUTORIAL_STRENGTHEN_STATE
{
	NONE,
	GREETING,
	EXPLAIN,
	CHECK_STRENGTHEN,
	COMPLETE,
}
