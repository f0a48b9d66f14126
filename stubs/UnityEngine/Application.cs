// Stand-in for UnityEngine.Application, RuntimePlatform, SystemLanguage, KeyCode and the inspector attributes (Unity engine API).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum SystemLanguage { Arabic, Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Vietnamese, Unknown }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public static class Application
	{
		public static string dataPath => Host.dataPath;
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.persistentDataPath); return Host.persistentDataPath; } }
		public static string streamingAssetsPath => Path.Combine(Host.dataPath, "StreamingAssets");
		public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
		public static bool isMobilePlatform => false;
		public static string identifier => "com.example.match3";
		public static SystemLanguage systemLanguage => Host.language;
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			Host.openedUrls.Add(url);
		}
		public static void Quit() => Host.quitRequested = true;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
