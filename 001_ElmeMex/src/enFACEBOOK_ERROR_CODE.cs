/// <summary>
/// Graph API error code, cast from the number the plug-in reports.
/// </summary>
public enum enFACEBOOK_ERROR_CODE
{
	UNKNOWN = 1,
	API_Session = 102,
	OAuth = 190,
}
