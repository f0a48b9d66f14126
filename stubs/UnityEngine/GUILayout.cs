// Stand-in for UnityEngine.GUILayout, GUILayoutOption and GUISkin (immediate-mode GUI, Unity engine API): controls answer what the player feeds.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption { }

	public class GUISkin : Object { }

	public static class GUILayout
	{
		internal static string pendingPress, pendingType;
		internal static string focusLabel;
		static bool armed;
		public static List<string> lastPass = new List<string>();

		static bool Same(string a, string b) => a != null && b != null && a.Trim() == b.Trim();

		static bool Pressed(string label)
		{
			if (!Same(pendingPress, label)) return false;
			pendingPress = null;
			return true;
		}

		/// <summary>
		/// Unlike Unity, which returns true when the player clicks the button, this stub returns
		/// true only in the first OnGUI pass after a label with the same trimmed text was fed
		/// through Host.GuiPress.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			lastPass.Add("button " + text);
			armed = Same(text, focusLabel);
			return Pressed(text);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			if (Pressed(text)) value = !value;
			lastPass.Add("toggle " + text + (value ? " [x]" : " [ ]"));
			armed = Same(text, focusLabel);
			return value;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			lastPass.Add("label " + text);
			if (Pressed(text)) focusLabel = text;
			armed = Same(text, focusLabel);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			bool focused = armed;
			armed = false;
			if (focused && pendingType != null) { text = pendingType; pendingType = null; }
			lastPass.Add("field " + (focused ? "*" : "") + "\"" + text + "\"");
			return text;
		}

		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }

		internal static void BeginPass() { lastPass.Clear(); armed = false; }
		internal static void EndPass() { pendingPress = null; pendingType = null; armed = false; }
		internal static void ResetState() { EndPass(); focusLabel = null; lastPass.Clear(); }
	}
}
