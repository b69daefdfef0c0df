/// <summary>
/// Google's market lets an Android app keep part of its data in an expansion file that the app
/// fetches on its first start; BF2BeginScript waits for that. This build carries all its data in
/// its own resources, so there is no expansion file to fetch and the download counts as complete.
/// </summary>
public static class ExpansionGoogleDownloader
{
	public static bool bCompleted = true;
}
