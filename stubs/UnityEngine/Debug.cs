// Stand-in for UnityEngine.Debug (Unity engine API): log lines kept in Host.log; errors are printed too.
namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string line) => Host.log.Add(line);
		public static void Log(object message) => Write(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Write("Warning: " + (message?.ToString() ?? "Null"));
		public static void LogError(object message) => Host.Report("Error: " + (message?.ToString() ?? "Null"));
	}
}
