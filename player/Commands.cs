using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's commands (click, tap, drag, key, level, gui, type, wait, show, quit), shared by the
/// console program and the tests.
/// </summary>
public static class Commands
{
	/// <summary>The UI text field last clicked: `type` fills it while no OnGUI text field has focus.</summary>
	static InputField input;

	/// <summary>
	/// A fresh engine over persistentDataPath (and dataPath, default the program's folder, which holds
	/// Resources), with every scene registered and the scene loaded.
	/// </summary>
	public static void Start(string persistentDataPath, string scene = "Main", string dataPath = null)
	{
		Host.Reset(dataPath ?? AppContext.BaseDirectory, persistentDataPath);
		input = null;
		Scenes.Register();
		Host.LoadSceneNow(scene);
		Host.Frame();
	}

	public static string SceneName()
	{
		return SceneManager.GetActiveScene().name;
	}

	public static string Execute(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0]) {
		case "click": Click(rest); break;
		case "tap": Tap(Int(w[1]), Int(w[2])); break;
		case "drag": Drag(Int(w[1]), Int(w[2]), Int(w[3]), Int(w[4])); break;
		case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Host.Frame(); break;
		case "level":
			if (!LevelsMap._instance.SelectLevel(Int(w[1]))) return "level " + w[1] + (LevelsMap._instance.Holds(Int(w[1])) ? " is locked" : " is not on this map") + "\n";
			Host.Frame(); break;
		case "gui": Host.GuiPress(rest); Host.Frame(); break;
		case "field": Host.GuiFocus(rest); Host.Frame(); break;
		case "type":
			if (input != null && input.gameObject.activeInHierarchy && !GUILayout.lastPass.Any(p => p.StartsWith("field *"))) input.text = rest;
			else Host.GuiType(rest);
			Host.Frame(); break;
		case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
		case "show": return Show();
		case "quit": Host.Quit(); Host.quitRequested = true; break;
		default: return "unknown command: " + w[0] + "\n";
		}
		return "";
	}

	static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Presses the active button or toggle with that name or path, or focuses that text field.</summary>
	public static void Click(string name)
	{
		GameObject go = Host.AllObjects().FirstOrDefault(o => o.activeInHierarchy && (o.name == name || Path(o).EndsWith("/" + name))
			&& (o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null || o.GetComponent<InputField>() != null));
		if (go == null) throw new ArgumentException("no active button, toggle or text field named " + name);
		Button button = go.GetComponent<Button>();
		if (button != null) {
			if (button.interactable) button.onClick.Invoke();
		} else if (go.GetComponent<Toggle>() != null) {
			// As the event system does: the click goes to every click handler on the object in component order (the toggle flips itself).
			foreach (UnityEngine.EventSystems.IPointerClickHandler h in go.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(null);
		} else input = go.GetComponent<InputField>();
		Host.Frame();
	}

	static Vector3 CellOnScreen(int x, int y)
	{
		GameObject slot = GameObject.Find("Slot_" + x + "x" + y) ?? EditorScene.Cell(x, y);
		if (slot == null) throw new ArgumentException("no cell " + x + "," + y);
		return Camera.main.WorldToScreenPoint(slot.transform.position);
	}

	public static void Tap(int x, int y)
	{
		Vector3 p = CellOnScreen(x, y);
		Host.SetMouse(p, true); Host.Frame();
		Host.SetMouse(p, false); Host.Frame();
	}

	public static void Drag(int x1, int y1, int x2, int y2)
	{
		Vector3 a = CellOnScreen(x1, y1), b = CellOnScreen(x2, y2);
		Host.SetMouse(a, true); Host.Frame();
		// The pointer passes over every cell on the way, one a frame, as a finger does.
		int n = Math.Max(1, Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1)));
		for (int i = 1; i <= n; i++) { Host.SetMouse(Vector3.Lerp(a, b, (float)i / n), true); Host.Frame(); }
		Host.SetMouse(b, false); Host.Frame();
	}

	static string Path(GameObject go)
	{
		string p = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	/// <summary>What the screen shows: the scene, the texts and buttons of active objects, the board.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder("Scene: " + SceneName() + "\n");
		foreach (GameObject go in Host.AllObjects().Where(o => o.activeInHierarchy)) {
			Text text = go.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text)) s.Append("  " + Path(go) + ": " + text.text + "\n");
			else if (go.GetComponent<Button>() != null) s.Append("  [" + Path(go) + "]\n");
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null) s.Append("  [" + Path(go) + "] " + (toggle.isOn ? "on" : "off") + "\n");
			if (go.GetComponent<InputField>() != null) s.Append("  [" + Path(go) + "] \"" + go.GetComponent<InputField>().text + "\"\n");
		}
		LevelsMap map = LevelsMap._instance;
		if (SceneName() == "Menu" && map) s.Append("  map: world " + map.world + ", " + string.Join(" ", map.levels.Select(n => n + (map.IsOpen(n) ? ":" + map.StarsOf(n) + "*" : ":locked")))
			+ (map.currentLevel > 0 ? ", at level " + map.currentLevel : "") + "\n");
		if (SceneName() == "Game") s.Append(BoardView.Show());
		if (SceneName() == "MapEditor") s.Append(EditorScene.Show());
		if (GUILayout.lastPass.Count > 0) s.Append("  gui: " + string.Join(" | ", GUILayout.lastPass) + "\n");
		return s.ToString();
	}
}
