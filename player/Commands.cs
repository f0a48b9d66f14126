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
	/// <summary>A fresh engine over persistentDataPath, with every scene registered and Main loaded.</summary>
	public static void Start(string persistentDataPath)
	{
		Host.Reset(AppContext.BaseDirectory, persistentDataPath);
		Scenes.Register();
		Host.LoadSceneNow("Main");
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
		case "level": LevelsMap._instance.SelectLevel(Int(w[1])); Host.Frame(); break;
		case "gui": Host.GuiPress(rest); Host.Frame(); break;
		case "type": Host.GuiType(rest); Host.Frame(); break;
		case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
		case "show": return Show();
		case "quit": Host.Quit(); Host.quitRequested = true; break;
		default: return "unknown command: " + w[0] + "\n";
		}
		return "";
	}

	static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Presses the active button or toggle with that name or path.</summary>
	public static void Click(string name)
	{
		GameObject go = Host.AllObjects().FirstOrDefault(o => o.activeInHierarchy && (o.name == name || Path(o).EndsWith("/" + name))
			&& (o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null));
		if (go == null) throw new ArgumentException("no active button or toggle named " + name);
		Button button = go.GetComponent<Button>();
		if (button != null) {
			if (button.interactable) button.onClick.Invoke();
		} else {
			Toggle toggle = go.GetComponent<Toggle>();
			toggle.isOn = !toggle.isOn;
		}
		Host.Frame();
	}

	static Vector3 CellOnScreen(int x, int y)
	{
		GameObject slot = GameObject.Find("Slot_" + x + "x" + y);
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
		Host.SetMouse(b, true); Host.Frame();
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
		}
		if (SceneName() == "Game") s.Append(BoardView.Show());
		if (GUILayout.lastPass.Count > 0) s.Append("  gui: " + string.Join(" | ", GUILayout.lastPass) + "\n");
		return s.ToString();
	}
}
