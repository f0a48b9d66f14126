// Stand-in for OnePF.JSON (the JSON object class of OpenIAB, used by the game as its JSON), written from the game's calls over System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace OnePF
{
	public class JSON
	{
		static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		JsonObject fields = new JsonObject();

		public string serialized
		{
			get { return fields.ToJsonString(WriteOptions); }
			set
			{
				fields = new JsonObject();
				if (string.IsNullOrWhiteSpace(value)) return;
				try
				{
					if (JsonNode.Parse(value) is JsonObject parsed) fields = parsed;
				}
				catch (JsonException e)
				{
					UnityEngine.Debug.LogError("OnePF.JSON: cannot parse text: " + e.Message);
				}
			}
		}

		public object this[string key]
		{
			set { fields[key] = ToNode(value); }
		}

		public int ToInt(string key) => Int(fields[key]);

		public bool ToBoolean(string key) => Bool(fields[key]);

		public string ToString(string key)
		{
			JsonNode n = fields[key];
			return n == null ? null : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString(WriteOptions);
		}

		public JSON ToJSON(string key) => Wrap(fields[key]);

		public T[] ToArray<T>(string key)
		{
			if (!(fields[key] is JsonArray array)) return new T[0];
			if (typeof(T) == typeof(int)) return array.Select(n => (T)(object)Int(n)).ToArray();
			if (typeof(T) == typeof(bool)) return array.Select(n => (T)(object)Bool(n)).ToArray();
			if (typeof(T) == typeof(JSON)) return array.Select(n => (T)(object)Wrap(n)).ToArray();
			throw new InvalidCastException("OnePF.JSON: no array of " + typeof(T));
		}

		public override string ToString() => serialized;

		static JSON Wrap(JsonNode n) => n is JsonObject o ? new JSON { fields = (JsonObject)o.DeepClone() } : null;

		static int Int(JsonNode n) => n != null && n.GetValueKind() == JsonValueKind.Number ? (int)double.Parse(n.ToJsonString(), CultureInfo.InvariantCulture) : 0;

		static bool Bool(JsonNode n) => n != null && n.GetValueKind() == JsonValueKind.True;

		static JsonNode ToNode(object v)
		{
			switch (v)
			{
				case null: return null;
				case JSON j: return j.fields.DeepClone();
				case string s: return JsonValue.Create(s);
				case bool b: return JsonValue.Create(b);
				case int i: return JsonValue.Create(i);
				case IEnumerable list:
					JsonArray array = new JsonArray();
					foreach (object item in list) array.Add(ToNode(item));
					return array;
			}
			// The game's own types (LevelInfo, LevelProfile...) are written through their conversion to JSON.
			MethodInfo op = v.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
				.FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == typeof(JSON) && m.GetParameters()[0].ParameterType.IsAssignableFrom(v.GetType()));
			if (op == null) throw new ArgumentException("OnePF.JSON cannot store a " + v.GetType());
			return ToNode(op.Invoke(null, new[] { v }));
		}
	}
}
