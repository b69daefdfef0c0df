/// <summary>
/// Text style of a string table entry; stored as a number in the table.
/// </summary>
public enum STRING_STYLE
{
	NONE = 0,
}
