/// <summary>
/// Size of the casting target tube at a cell.
/// </summary>
public enum enEFFECT_TUBE_SIZE
{
	NONE,
	SMALL,
	BIG,
}
