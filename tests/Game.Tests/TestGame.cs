using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player on a fresh persistentDataPath, as a user starts the game.</summary>
static class TestGame
{
	public static string Start(SystemLanguage language = SystemLanguage.English)
	{
		string data = Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Host.language = language;
		Commands.Start(data);
		return data;
	}

	/// <summary>Runs frames until the condition holds; fails after that much game time.</summary>
	public static void RunUntil(Func<bool> condition, float seconds = 30f)
	{
		for (float t = 0; !condition(); t += Host.Step) {
			Assert.True(t < seconds, "timed out");
			Host.Frame();
		}
	}

	/// <summary>Loads level n into the Game scene the way the title's first run does, and waits for the board to settle.</summary>
	public static void PlayLevel(int n)
	{
		RunUntil(() => DataAssistant.main.isLoadDataDone);
		DataAssistant.main.level = n;
		DataAssistant.main.LoadLevel();
		RunUntil(() => Commands.SceneName() == "Game" && SessionAssistant.main != null && SessionAssistant.main.isPlaying && SessionAssistant.main.CanIAnimate());
	}

	/// <summary>Play on the title of a returning player: the map, once its pages have settled.</summary>
	public static void Menu()
	{
		PlayerPrefs.SetInt("begin", 1);
		LevelButtonMap.reachMapFlag = false;
		Commands.Click("Play");
		RunUntil(() => Commands.SceneName() == "Menu" && !FieldData.unable && FreeCoinLuckyUtils.main && !FreeCoinLuckyUtils.main.unable);
		Host.Run(0.5f);
	}
}
