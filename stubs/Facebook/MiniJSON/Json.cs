// Stands in for the Facebook SDK's MiniJSON: hands the parsing on to System.Text.Json and gives
// Dictionary<string, object>, List<object>, long, double, string, bool and null as its callers cast.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Malformed text throws JsonException; callers catch it as a parse failure.
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return ToObject(doc.RootElement);
			}
		}

		private static object ToObject(JsonElement je)
		{
			switch (je.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty prop in je.EnumerateObject())
					{
						dict[prop.Name] = ToObject(prop.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in je.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return je.GetString();
				case JsonValueKind.Number:
					long lValue;
					if (je.TryGetInt64(out lValue))
					{
						return lValue;
					}
					return je.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
