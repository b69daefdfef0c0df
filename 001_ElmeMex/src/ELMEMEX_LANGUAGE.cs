/// <summary>
/// Animation index per language in the title font animations; same order as STRING_LANGUAGE.
/// </summary>
public static class ELMEMEX_LANGUAGE
{
	public const int ENGLISH = 0;
	public const int HANGUL = 1;
	public const int JAPANESE = 2;
	public const int CHINESE = 3;
	public const int CHINESE_TRADITIONAL = 4;
}
