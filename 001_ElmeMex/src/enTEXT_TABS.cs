/// <summary>
/// Text tab of the inventory; NONE when no tab is chosen.
/// </summary>
public enum enTEXT_TABS
{
	NONE = -1,
}
