// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine API), fed each frame by the player through Host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static Vector3 pendingPos, pos;
		static bool pendingHeld, held, down, up;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition => pos;
		/// <summary>
		/// This stub always reports 0 touches, unlike Unity, which counts the fingers on a
		/// touchscreen, and it reports only mouse button 0.
		/// </summary>
		public static int touchCount => 0;
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		internal static void SetPending(Vector3 position, bool buttonHeld) { pendingPos = position; pendingHeld = buttonHeld; }
		internal static void PressPending(KeyCode key) { pendingKeys.Add(key); }

		internal static bool AdvanceFrame()
		{
			down = pendingHeld && !held;
			up = !pendingHeld && held;
			held = pendingHeld;
			pos = pendingPos;
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			return down;
		}

		internal static void ResetState()
		{
			pendingPos = pos = Vector3.zero;
			pendingHeld = held = down = up = false;
			pendingKeys.Clear();
			keys.Clear();
		}
	}
}
