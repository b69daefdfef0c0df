/// <summary>
/// Fixed values of the user data. Themes are world map ids: a stage id divided by 1000000 gives
/// its theme, so the ancient stages 302010010 to 302010060 belong to theme 302.
/// </summary>
public class StaticUserData
{
	public static class THEME
	{
		public const uint ANCIENT = 302;
	}
}
