/// <summary>
/// Return code a packet handler reports when the player cancelled its retry dialog.
/// </summary>
public enum enOPERATION_TIMEOUT
{
	USER = 99999999,
}
