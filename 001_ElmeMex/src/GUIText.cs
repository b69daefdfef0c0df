/// <summary>
/// Ids of GUI texts in the string table, each named after its id.
/// </summary>
public static class GUIText
{
	/// <summary>A count text; AquariumUI passes the same id for its fish-food counts.</summary>
	public const uint GUITEXT404050010 = 404050010u;
}
