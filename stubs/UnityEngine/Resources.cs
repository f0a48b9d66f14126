// Stand-in for UnityEngine.Resources, TextAsset, Sprite, Texture, Texture2D, AudioClip and JsonUtility (Unity engine API): text assets from dataPath/Resources, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture != null ? texture.name : "" };
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();
		static string Root => Path.Combine(Host.dataPath, "Resources");

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance;
			if (t == typeof(TextAsset))
			{
				string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
				string hit = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
					.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")) : null;
				return hit == null ? null : Text(hit);
			}
			// Types other than TextAsset, Sprite and AudioClip give null here, and sprites and
			// clips are blank placeholders cached per type and path, not loaded art.
			if (t != typeof(Sprite) && t != typeof(AudioClip)) return null;
			if (!cache.TryGetValue((t, path), out var o))
			{
				string name = path.Split('/').Last();
				o = t == typeof(Sprite) ? Sprite.Create(new Texture2D(8, 8) { name = name }, new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f)) : new AudioClip();
				o.name = name;
				cache[(t, path)] = o;
			}
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			// Any type other than TextAsset gives an empty array here, unlike Unity.
			if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
				.OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)(Object)Text(f)).ToArray();
		}

		static TextAsset Text(string file) => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}
}
