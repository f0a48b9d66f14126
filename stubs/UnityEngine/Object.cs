// Stand-in for UnityEngine.Object (Unity engine API): lifetime, destroyed-is-null, Find and Instantiate, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal bool destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject._name : _name;
			set { if (this is Component c) c.gameObject._name = value; else _name = value; }
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (Dead(obj)) return;
			if (t > 0f) Host.delayed.Add((obj, Time.time + t));
			else if (!Host.pendingDestroy.Contains(obj)) Host.pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			// A child object here marks its whole root as kept, while Unity only warns that
			// DontDestroyOnLoad works for root objects and leaves the child alone.
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (Dead(go)) return;
			Transform t = go.transform;
			while (t._parent != null) t = t._parent;
			t.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var c in Host.components)
				if (!c.destroyed && c is T t && c.gameObject.activeInHierarchy) list.Add(t);
			return list.ToArray();
		}

		/// <summary>
		/// Only a GameObject can be cloned here: any other original turns into null and throws,
		/// while Unity clones a component's whole GameObject and returns the copy of that
		/// component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone(original as GameObject, null, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> (T)(Object)Clone(original as GameObject, parent, position, rotation);

		static GameObject Clone(GameObject src, Transform parent, Vector3? pos, Quaternion rot)
		{
			if (Dead(src)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root = Build(src, map, pairs);
			root._name = src._name + "(Clone)";
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			Transform rt = root.transform;
			if (parent != null) rt.Link(parent);
			if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot; }
			else { rt.localPosition = src.transform.position; rt.localEuler = src.transform.eulerAngles; }
			if (root.activeInHierarchy) GameObject.Activate(root);
			return root;
		}

		static GameObject Build(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var dst = new GameObject(src._name) { activeSelf = src.activeSelf };
			map[src] = dst;
			foreach (var sc in src.components)
			{
				if (sc.destroyed) continue;
				Component dc;
				if (sc is Transform st)
				{
					dc = dst.transform;
					dc.transform.localPosition = st.localPosition; dst.transform.localEuler = st.localEuler; dst.transform.localScale = st.localScale;
				}
				else { dc = dst.AddComponentRaw(sc.GetType()); pairs.Add((sc, dc)); }
				map[sc] = dc;
			}
			foreach (var ch in src.transform.children.ToArray())
				if (!ch.gameObject.destroyed) Build(ch.gameObject, map, pairs).transform.Link(dst.transform);
			return dst;
		}

		static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		/// <summary>
		/// Every instance field of the game's types is deep-copied here, private and non-serialized
		/// ones and dictionaries included, whereas Unity's Instantiate copies only what its
		/// serializer keeps and leaves other fields at their defaults.
		/// </summary>
		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			if (s is Behaviour sb) ((Behaviour)d)._enabled = sb._enabled;
			for (Type t = s.GetType(); t != null && t != typeof(object) && Array.IndexOf(coreTypes, t) < 0; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(d, Remap(f.GetValue(s), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (map.TryGetValue(v, out var done)) return done;
			Type t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				var n = (Array)a.Clone(); map[v] = n;
				if (!t.GetElementType().IsPrimitive) for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				var n = Activator.CreateInstance(t); map[v] = n;
				if (v is IDictionary dict) foreach (DictionaryEntry e in dict) ((IDictionary)n)[Remap(e.Key, map)] = Remap(e.Value, map);
				else foreach (var e in (IList)v) ((IList)n).Add(Remap(e, map));
				return n;
			}
			if (!t.IsValueType && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly) && !(v is IEnumerator) && !(v is YieldInstruction))
			{
				object n = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				map[v] = n;
				for (; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, Remap(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}
}
