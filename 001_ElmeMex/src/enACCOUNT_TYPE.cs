/// <summary>
/// Kind of the signed-in account. Stored as an int in the account file.
/// </summary>
public enum enACCOUNT_TYPE
{
	NONE,
	GUEST,
	FACEBOOK,
	UNKNOWN,
}
