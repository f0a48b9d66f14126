// Stand-in for UnityEngine.GameObject (Unity engine API): components, active state and messages, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			_name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Host.roots.Add(this);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) { if (value) Activate(this); else Deactivate(this); }
		}

		internal static void Activate(GameObject go)
		{
			if (Host.loading) return;
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.awoken) { c.awoken = true; Host.Send(c, "Awake"); }
				if (!c.destroyed && Host.IsEnabled(c) && go.activeInHierarchy) Host.Send(c, "OnEnable");
			}
			foreach (var ch in go.transform.children.ToArray())
				if (ch.gameObject.activeInHierarchy) Activate(ch.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || !c.awoken) continue;
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (Host.IsEnabled(c)) Host.Send(c, "OnDisable");
			}
			foreach (var ch in go.transform.children.ToArray())
				if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			// Only the first type that each RequireComponent names is added here, while Unity adds
			// each of the up to three types that the attribute names.
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = AddComponentRaw(type);
			if (activeInHierarchy && !Host.loading)
			{
				c.awoken = true;
				Host.Send(c, "Awake");
				if (!c.destroyed && Host.IsEnabled(c) && activeInHierarchy) Host.Send(c, "OnEnable");
			}
			return c;
		}

		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (go.destroyed || (!inactive && !go.activeInHierarchy)) return;
			list.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (var ch in go.transform.children) Collect(ch.gameObject, inactive, list);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options, false);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value, options, true);
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool found = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed) continue;
				var m = Host.Method(c.GetType(), methodName, hasValue ? 1 : 0);
				if (m == null) continue;
				found = true;
				Host.Call(c, m, value);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (var go in Host.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject._name == parts[i]) { t = t._parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}
	}
}
