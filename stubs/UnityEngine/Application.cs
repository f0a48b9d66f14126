// Stand-in for UnityEngine.Application, RuntimePlatform, SystemLanguage, KeyCode and the inspector attributes (Unity engine API).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, Android }
	public enum SystemLanguage { English, Japanese }
	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		public static string dataPath => Host.dataPath;
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.persistentDataPath); return Host.persistentDataPath; } }
		public static string streamingAssetsPath => Path.Combine(Host.dataPath, "StreamingAssets");
		/// <summary>
		/// Fixed here; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
		public static bool isMobilePlatform => false;
		public static string identifier => "com.example.match3";
		public static SystemLanguage systemLanguage => Host.language;
		/// <summary>
		/// Logged and recorded only; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			Host.openedUrls.Add(url);
		}
		/// <summary>
		/// Only sets a flag; a built Unity player quits.
		/// </summary>
		public static void Quit() => Host.quitRequested = true;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
