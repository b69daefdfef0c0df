/// <summary>
/// Language of the string table; the value is the index of the language block in each string
/// record (5 blocks). Stored as an int in the settings. Language 0 keeps lb and ft units.
/// </summary>
public enum STRING_LANGUAGE
{
	ENGLISH = 0,
	HANGUL = 1,
	JAPANESE = 2,
	CHINESE = 3,
	CHINESE_TRADITIONAL = 4,

	DEFAULT = ENGLISH,
	KOREAN = HANGUL,
}
