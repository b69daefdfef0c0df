/// <summary>
/// World map theme id; 302 is the ancient theme.
/// </summary>
public enum STAGE_THEME_KIND
{
	PRE_HISTORIC = 302,
}
