/// <summary>
/// Server waits the waiting screen counts besides the packet ones.
/// </summary>
public enum enCUSTUM_RESPONSE_ID
{
	LOGIN_CHECK,
	GLS,
}
