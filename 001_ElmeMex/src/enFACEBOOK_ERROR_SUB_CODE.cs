/// <summary>
/// Graph API error subcode, cast from the number the plug-in reports.
/// </summary>
public enum enFACEBOOK_ERROR_SUB_CODE
{
	UNKNOWN = 0,
	User_Checkpointed = 459,
	Password_Changed = 460,
	Unconfirmed_User = 464,
}
