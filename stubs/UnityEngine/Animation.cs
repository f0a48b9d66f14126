// Stand-in for UnityEngine.Animation, AnimationState and AnimationClip (legacy animation, Unity engine API): clip timing only.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		bool on;
		float t0, since;
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float time { get => on ? t0 + Time.time - since : t0; set { t0 = value; since = Time.time; } }
		public bool enabled { get => on; set { time = time; on = value; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string first;

		public AnimationState this[string name]
		{
			// A name with no clip gets a new state here; Unity gives null.
			get
			{
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			this[newName].length = clip.length;
			if (first == null) first = newName;
		}

		public bool isPlaying
		{
			get
			{
				foreach (var s in states.Values) if (s.enabled && s.time < s.length) return true;
				return false;
			}
		}

		public bool Play() => first != null && Play(first);

		public bool Play(string animation)
		{
			foreach (var s in states.Values) if (s.name != animation) s.enabled = false;
			var st = this[animation];
			st.enabled = true;
			st.time = 0f;
			return true;
		}

		public void Stop(string name) { var s = this[name]; s.enabled = false; s.time = 0f; }
		/// <summary>
		/// Does nothing here; Unity applies the current animation state to the object.
		/// </summary>
		public void Sample() { }
	}
}
