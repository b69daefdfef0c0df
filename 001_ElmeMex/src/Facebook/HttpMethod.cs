namespace Facebook
{
	/// <summary>
	/// HTTP method of a Graph API request (FB.API).
	/// </summary>
	public enum HttpMethod
	{
		GET,
		POST
	}
}
