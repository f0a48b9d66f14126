// Stand-in for SimpleJSON (community JSON parser script), written from the game's calls over System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) => new JSONNode(string.IsNullOrWhiteSpace(aJSON) ? null : JsonNode.Parse(aJSON));
	}

	// A node of a parsed document; a missing key gives an empty node that converts to a null string.
	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node) { this.node = node; }

		public virtual JSONNode this[string aKey] => new JSONNode(node is JsonObject o && aKey != null && o.TryGetPropertyValue(aKey, out JsonNode child) ? child : null);

		public static implicit operator string(JSONNode d)
		{
			if (d?.node == null) return null;
			return d.node.GetValueKind() == JsonValueKind.String ? d.node.GetValue<string>() : d.node.ToJsonString();
		}
	}
}
