/// <summary>
/// The stage leaderboard popup. It is GUIGlobalStageRanking_RankChanged, whose
/// Show(stageID, bFriendRanking) opens the global or the friend board of a stage and slides the
/// player's row into its place.
/// </summary>
public class GUIGlobalStageRanking : GUIGlobalStageRanking_RankChanged
{
}
