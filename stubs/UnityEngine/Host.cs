// Driver of the Unity stand-in (the player and the tests run frames through it); not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float Step = 1f / 30f;
		public static SystemLanguage language = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
		public static bool quitRequested;
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> log = new List<string>();

		internal static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		internal static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3-player");
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<(Object obj, float at)> delayed = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		internal static bool loading;
		internal static string activeScene = "", pendingScene;
		internal static AsyncOperation pendingOp;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		public static void Reset(string dataPath, string persistentDataPath)
		{
			foreach (var go in roots.ToArray()) foreach (var g in Tree(go)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			roots.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); delayed.Clear();
			log.Clear(); openedUrls.Clear(); quitRequested = false;
			if (dataPath != null) Host.dataPath = dataPath.TrimEnd('/', '\\');
			if (persistentDataPath != null) Host.persistentDataPath = persistentDataPath.TrimEnd('/', '\\');
			activeScene = ""; pendingScene = null; pendingOp = null;
			Time.Reset();
			Input.ResetState();
			GUILayout.ResetState();
			Resources.cache.Clear();
			PlayerPrefs.Load();
			Random.InitState(0);
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		internal static bool HasScene(string name) => scenes.ContainsKey(name);

		public static void LoadSceneNow(string name)
		{
			// An unregistered scene throws here, where Unity's scene loading logs an error and
			// carries on.
			if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered.");
			foreach (var go in roots.ToArray()) if (!go.keep) DestroyNow(go);
			activeScene = name;
			Time.levelLoadTime = Time.time;
			int first = components.Count;
			loading = true;
			try { build(); } finally { loading = false; }
			// As on a scene load in Unity: every object exists and its references are set before any Awake.
			foreach (var c in components.Skip(first).ToArray())
				if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy)
				{
					c.awoken = true;
					Send(c, "Awake");
					if (!c.destroyed && IsEnabled(c) && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
				}
			int index = sceneOrder.IndexOf(name);
			foreach (var c in components.ToArray()) if (Alive(c)) Send(c, "OnLevelWasLoaded", index, true);
		}

		public static void Frame()
		{
			Time.Advance();
			if (Input.AdvanceFrame())
			{
				// Only the object that Physics2D.HitAt returns gets OnMouseDown, and only on a
				// left-button press, while Unity also sends it for objects with 3D colliders.
				var hit = Physics2D.HitAt(Input.mousePosition);
				if (hit != null) hit.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			foreach (var c in components.ToArray())
				if (!c.started && Alive(c))
				{
					c.started = true;
					if (Send(c, "Start") is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
				}
			// FixedUpdate runs exactly once a frame here, where Unity runs it zero or more times a
			// frame on its own fixed timestep.
			Each("FixedUpdate");
			Each("Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.Live()) co.Stop();
				else if (co.Ready()) co.Step();
			}
			foreach (var inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at - 1e-5f || !invokes.Contains(inv)) continue;
				if (inv.rate > 0f) inv.at += inv.rate; else invokes.Remove(inv);
				var m = Method(inv.owner.GetType(), inv.method, 0);
				if (m != null) Call(inv.owner, m, null); else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			Each("LateUpdate");
			// As in Unity, OnGUI runs twice a frame (a layout event, then a repaint); input is seen in the first.
			for (int pass = 0; pass < 2; pass++) { GUILayout.BeginPass(); Each("OnGUI"); GUILayout.EndPass(); }
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				foreach (var d in delayed.ToArray()) if (Time.time >= d.at - 1e-5f) { delayed.Remove(d); pendingDestroy.Add(d.obj); }
				if (pendingDestroy.Count == 0) break;
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string name = pendingScene; var op = pendingOp;
				pendingScene = null; pendingOp = null;
				LoadSceneNow(name);
				if (op != null) op.isDone = true;
			}
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / Step - 1e-3);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void SetMouse(Vector3 screenPosition, bool held) => Input.SetPending(screenPosition, held);
		public static void PressKey(KeyCode key) => Input.PressPending(key);
		public static void GuiPress(string label) => GUILayout.pendingPress = label;
		public static void GuiType(string text) => GUILayout.pendingType = text;
		public static void GuiFocus(string label) => GUILayout.focusLabel = label;

		public static IEnumerable<GameObject> AllObjects() => roots.ToArray().SelectMany(Tree).Where(g => !g.destroyed).ToList();
		static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

		public static void Quit()
		{
			// Only OnApplicationQuit is sent and the prefs are saved, with no OnDisable or
			// OnDestroy afterwards, unlike quitting in Unity, which tears the objects down and
			// sends both.
			foreach (var c in components.ToArray()) if (c is MonoBehaviour && !c.destroyed && c.awoken) Send(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static bool IsEnabled(Component c) => !(c is Behaviour b) || b._enabled;
		static bool Alive(Component c) => !c.destroyed && c.awoken && IsEnabled(c) && c.gameObject.activeInHierarchy;

		static void Each(string message)
		{
			foreach (var c in components.ToArray()) if (c.started && Alive(c)) Send(c, message);
		}

		internal static object Send(Component c, string message, object arg = null, bool hasArg = false)
		{
			var m = Method(c.GetType(), message, hasArg ? 1 : 0);
			return m == null ? null : Call(c, m, arg);
		}

		internal static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out var found)) return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == argc) ?? ms.FirstOrDefault();
			}
			return methods[(type, name, argc)] = found;
		}

		internal static object Call(object target, MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		// The whole exception goes to the log; the console gets one line with the game's frame that threw, as a device log shows it.
		internal static void LogException(Exception e)
		{
			log.Add("Exception: " + e);
			string frame = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l != "" && !l.StartsWith("at System."));
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + (frame != null ? " " + frame : ""));
		}

		// A line the device would show (a store or Facebook dialog, the error log): kept in the log and printed as it happens.
		internal static void Report(string line)
		{
			log.Add(line);
			Console.WriteLine(line);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject go)
			{
				var tree = Tree(go).Where(g => !g.destroyed).ToArray();
				if (go.activeInHierarchy) GameObject.Deactivate(go);
				foreach (var g in tree) foreach (var c in g.components.ToArray()) if (!c.destroyed && c.awoken) Send(c, "OnDestroy");
				if (go.destroyed) return;
				go.transform.Link(null);
				roots.Remove(go);
				foreach (var g in tree)
				{
					g.destroyed = true;
					foreach (var c in g.components) Forget(c);
				}
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c.awoken && IsEnabled(c) && c.gameObject.activeInHierarchy) { if (c is MonoBehaviour mb) mb.StopAllCoroutines(); Send(c, "OnDisable"); }
				if (c.awoken) Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			components.Remove(c);
			coroutines.RemoveAll(co => co.owner == (object)c && (co.done = true));
			invokes.RemoveAll(i => i.owner == (object)c);
		}
	}
}
