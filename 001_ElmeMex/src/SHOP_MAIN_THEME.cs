/// <summary>
/// World map theme id the main shop follows; 302 is the ancient theme.
/// </summary>
public enum SHOP_MAIN_THEME
{
	CONTEMPORARY = 301,
	PAST = 302,
}
