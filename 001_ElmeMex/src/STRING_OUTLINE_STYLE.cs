/// <summary>
/// Outline style of a string table entry; stored as a number in the table.
/// </summary>
public enum STRING_OUTLINE_STYLE
{
	NONE = 0,
}
