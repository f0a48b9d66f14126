using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player on a fresh persistentDataPath, as a user starts the game.</summary>
static class TestGame
{
	public static string Start(UnityEngine.SystemLanguage language = UnityEngine.SystemLanguage.English)
	{
		string data = Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		UnityEngine.Host.language = language;
		Commands.Start(data);
		return data;
	}
}
