using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Helpers for the Graph API answers.
/// </summary>
public static class Util
{
	/// <summary>
	/// Graph path of a user's picture, e.g. ("me", 64, 64) gives "/me/picture?width=64&height=64".
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string query = (width != null ? "&width=" + width : "") + (height != null ? "&height=" + height : "") + (type != null ? "&type=" + type : "");
		return "/" + facebookID + "/picture" + (query == "" ? "" : "?" + query.Substring(1));
	}

	/// <summary>
	/// The "data" list of a Graph answer such as {"data":[{"score":10,"user":{...}}]}: objects
	/// become Dictionary&lt;string, object&gt;, lists List&lt;object&gt;, numbers long or double.
	/// An answer without "data" gives an empty list.
	/// </summary>
	public static List<object> DeserializeScores(string response)
	{
		using (JsonDocument doc = JsonDocument.Parse(response))
		{
			JsonElement data;
			if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("data", out data) && data.ValueKind == JsonValueKind.Array)
			{
				return (List<object>)ToObject(data);
			}
		}
		return new List<object>();
	}

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (JsonProperty p in e.EnumerateObject())
				dict[p.Name] = ToObject(p.Value);
			return dict;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach (JsonElement item in e.EnumerateArray())
				list.Add(ToObject(item));
			return list;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			long l;
			return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
		case JsonValueKind.True:
		case JsonValueKind.False:
			return e.GetBoolean();
		default:
			return null;
		}
	}
}
