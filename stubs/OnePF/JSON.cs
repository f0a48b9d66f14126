// Stand-in for OnePF.JSON (the JSON object class of OpenIAB, used by the game as its JSON), written from the game's calls over System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace OnePF
{
	public class JSON
	{
		static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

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
					if (JsonNode.Parse(value.Trim('\uFEFF', ' ', '\r', '\n', '\t'), null, ReadOptions) is JsonObject parsed) fields = parsed;
				}
				catch (JsonException e)
				{
					UnityEngine.Debug.LogError("OnePF.JSON: cannot parse text: " + e.Message);
				}
			}
		}

		public object this[string key]
		{
			get { return FromNode(fields[key]); }
			set { fields[key] = ToNode(value); }
		}

		public int ToInt(string key) => (int)Number(fields[key]);

		public bool ToBoolean(string key)
		{
			JsonNode n = fields[key];
			if (n == null) return false;
			switch (n.GetValueKind())
			{
				case JsonValueKind.True: return true;
				case JsonValueKind.Number: return Number(n) != 0;
				case JsonValueKind.String: return bool.TryParse(n.GetValue<string>(), out bool b) && b;
				default: return false;
			}
		}

		public string ToString(string key) => Text(fields[key]);

		public JSON ToJSON(string key) => fields[key] is JsonObject o ? Wrap(o) : null;

		public T[] ToArray<T>(string key)
		{
			if (!(fields[key] is JsonArray array)) return new T[0];
			T[] result = new T[array.Count];
			for (int i = 0; i < array.Count; i++) result[i] = (T)Convert(array[i], typeof(T));
			return result;
		}

		public override string ToString() => serialized;

		static JSON Wrap(JsonObject o) => new JSON { fields = (JsonObject)o.DeepClone() };

		static double Number(JsonNode n)
		{
			if (n == null) return 0;
			switch (n.GetValueKind())
			{
				case JsonValueKind.Number: return double.Parse(n.ToJsonString(), CultureInfo.InvariantCulture);
				case JsonValueKind.String: return double.TryParse(n.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
				case JsonValueKind.True: return 1;
				default: return 0;
			}
		}

		static string Text(JsonNode n)
		{
			if (n == null) return null;
			return n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString(WriteOptions);
		}

		static object Convert(JsonNode n, Type t)
		{
			if (t == typeof(int)) return (int)Number(n);
			if (t == typeof(long)) return (long)Number(n);
			if (t == typeof(float)) return (float)Number(n);
			if (t == typeof(double)) return Number(n);
			if (t == typeof(string)) return Text(n);
			if (t == typeof(bool)) return n != null && (n.GetValueKind() == JsonValueKind.True || (n.GetValueKind() == JsonValueKind.Number && Number(n) != 0));
			if (t.IsEnum) return Enum.ToObject(t, (long)Number(n));
			JSON json = n is JsonObject o ? Wrap(o) : null;
			if (t == typeof(JSON) || t == typeof(object)) return json;
			MethodInfo op = Conversion(t, typeof(JSON), t);
			if (op == null) throw new InvalidCastException("OnePF.JSON: no conversion from JSON to " + t);
			return json == null ? null : op.Invoke(null, new object[] { json });
		}

		static object FromNode(JsonNode n)
		{
			switch (n)
			{
				case null: return null;
				case JsonObject o: return Wrap(o);
				case JsonArray a:
					object[] items = new object[a.Count];
					for (int i = 0; i < a.Count; i++) items[i] = FromNode(a[i]);
					return items;
			}
			switch (n.GetValueKind())
			{
				case JsonValueKind.String: return n.GetValue<string>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					string s = n.ToJsonString();
					if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
					return double.Parse(s, CultureInfo.InvariantCulture);
				default: return null;
			}
		}

		static JsonNode ToNode(object v)
		{
			switch (v)
			{
				case null: return null;
				case JSON j: return j.fields.DeepClone();
				case JsonNode n: return n.DeepClone();
				case string s: return JsonValue.Create(s);
				case char c: return JsonValue.Create(c.ToString());
				case bool b: return JsonValue.Create(b);
				case Enum e: return JsonValue.Create(System.Convert.ToInt64(e, CultureInfo.InvariantCulture));
				case float f: return JsonValue.Create(double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
				case double d: return JsonValue.Create(d);
				case decimal m: return JsonValue.Create(m);
				case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
					return JsonValue.Create(System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
				case ulong u: return JsonValue.Create(u);
				case IDictionary dict:
					JsonObject obj = new JsonObject();
					foreach (DictionaryEntry entry in dict) obj[entry.Key.ToString()] = ToNode(entry.Value);
					return obj;
				case IEnumerable list:
					JsonArray array = new JsonArray();
					foreach (object item in list) array.Add(ToNode(item));
					return array;
			}
			// The game's own types (LevelInfo, LevelProfile, ShopItem...) are written through their conversion to JSON.
			MethodInfo op = Conversion(v.GetType(), v.GetType(), typeof(JSON));
			if (op == null) throw new ArgumentException("OnePF.JSON cannot store a " + v.GetType());
			return ToNode(op.Invoke(null, new[] { v }));
		}

		// A user-defined implicit or explicit operator from one type to another, declared on 'owner' or its bases.
		static MethodInfo Conversion(Type owner, Type from, Type to)
		{
			foreach (Type t in new[] { owner, to == owner ? from : to })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				{
					if ((m.Name != "op_Implicit" && m.Name != "op_Explicit") || m.ReturnType != to) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
				}
			return null;
		}
	}
}
