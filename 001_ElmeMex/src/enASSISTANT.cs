/// <summary>
/// Assistant of the angler. AL and ELECTRA index the assistant buttons of the stage detail.
/// Stored as an int in the profile and play data.
/// </summary>
public enum enASSISTANT
{
	AL,
	ELECTRA,
	TOBY,
	NONE,
}
