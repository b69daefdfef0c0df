/// <summary>
/// Sort order of the friend list; the list starts on a random one of 1 to 4.
/// </summary>
public enum FRIENDLIST_SORT_ORDER
{
	USER_NAME,
	SINGLE_SCORE,
	MULTI_RANK,
	AQUA_POINT,
	ONLINE,
}
