// Stands in for MiniJSON, the small JSON reader kept in its own namespace beside the Facebook SDK's
// copy (SEInAppPurchaseFacebook.cs names it as MiniJSON.Json): hands on to that copy.
namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return Facebook.MiniJSON.Json.Deserialize(json);
		}
	}
}
