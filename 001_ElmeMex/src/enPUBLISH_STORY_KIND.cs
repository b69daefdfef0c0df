/// <summary>
/// Kind of Facebook story, sent as the first parameter of the show-off action.
/// </summary>
public enum enPUBLISH_STORY_KIND
{
	RANKING_ENTER,
}
