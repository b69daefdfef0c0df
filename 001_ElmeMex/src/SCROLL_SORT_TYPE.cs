/// <summary>
/// How a scroll list is to be re-sorted after a message was added.
/// </summary>
public enum SCROLL_SORT_TYPE
{
	NONE,
	NORMAL,
	FRONT,
	BEGIN,
	REVERSE,
}
