/// <summary>
/// Requester of a stage ranking; Result gets the ranking, from the server or from the cache.
/// </summary>
public interface StageRanking_RequestInterface
{
	void Result(bool bFromServer, StageRankingData stageRankingData);
}
