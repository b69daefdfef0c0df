/// <summary>
/// Mood of the shop keeper. Stored as an int in the coin use data.
/// </summary>
public enum SHOP_STATE
{
	NORMAL,
	GOOD,
	BAD,
	PAST,
}
