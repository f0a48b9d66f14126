// Stand-in for UnityEngine.Time (Unity engine API): a fixed-step frame clock, written from the game's calls.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		internal static float levelLoadTime;
		public static float deltaTime { get; private set; } = Host.Step;
		public static float unscaledDeltaTime { get; private set; } = Host.Step;
		public static float time { get; private set; }
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static int frameCount { get; private set; }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

		/// <summary>
		/// Each frame adds a fixed Host.Step, capped and scaled, rather than measured real time as
		/// in Unity.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Host.Step;
			deltaTime = Math.Min(Host.Step, maximumDeltaTime) * scale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			scale = 1f; levelLoadTime = time = 0f; frameCount = 0;
			deltaTime = unscaledDeltaTime = Host.Step; maximumDeltaTime = 1f / 3f;
		}
	}
}
