/// <summary>
/// Stage theme id (UITheme) that picks a background variant; 302 is the ancient theme.
/// </summary>
public enum enBACKGROUND_MODE
{
	PRESENTATION = 302,
}
