/// <summary>
/// Count of top rankers asked for with a stage ranking request.
/// </summary>
public enum FRIEND_RANKING_REQUEST_TYPE
{
	SINGLE = 1,
}
