using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player on a fresh persistentDataPath, as a user starts the game; the steps and checks the test classes share.</summary>
static class TestGame
{
	public static string Start(SystemLanguage language = SystemLanguage.English)
	{
		string data = Path.Combine(Path.GetTempPath(), "match3-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Host.language = language;
		Launch(data);
		return data;
	}

	/// <summary>A new run of the app on that data (and assets, a dataPath), with the game's statics as a run starts them (a retry leaves the map set to open the level popup).</summary>
	static void Launch(string data, string assets = null)
	{
		LevelButtonMap.reachMapFlag = false;
		LevelButtonMap.newFlag = false;
		SupportDailyPack.dailyPopupShown = false;
		FB_Controller.isGSPLoggedIn = false;
		Commands.Start(data, "Main", assets);
	}

	/// <summary>A copy of the program's Resources and StreamingAssets, a dataPath whose levels a test may add to; returns its folder.</summary>
	public static string Assets()
	{
		string data = Path.Combine(Path.GetTempPath(), "match3-assets-" + Guid.NewGuid().ToString("N"));
		foreach (string dir in new[] { "Resources", "StreamingAssets" }) {
			string from = Path.Combine(AppContext.BaseDirectory, dir);
			foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
				string to = Path.Combine(data, dir, Path.GetRelativePath(from, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
		}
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
		Commands.Click("Play");
		RunUntil(() => Commands.SceneName() == "Menu" && !FieldData.unable && FreeCoinLuckyUtils.main && !FreeCoinLuckyUtils.main.unable);
		Host.Run(0.5f);
	}

	/// <summary>Swipes the first pair of neighbouring chips whose swap makes a line, if there is one.</summary>
	public static void Swap()
	{
		SessionAssistant s = SessionAssistant.main;
		var m = FieldAssistant.main.slots.Values.SelectMany(a => new[] { FieldAssistant.main.GetSlot(a.x + 1, a.y), FieldAssistant.main.GetSlot(a.x, a.y + 1) }, (a, b) => (a, b))
			.FirstOrDefault(p => p.b && s.CanSwap(p.a, p.b) && s.SwapKind(p.a, p.b) > 0);
		if (m.a) Commands.Drag(m.a.x, m.a.y, m.b.x, m.b.y);
	}

	/// <summary>The saved progress of a player who finished levels 1, 2... with these stars (high score 100 a star).</summary>
	public static string Progress(params int[] stars) => "{\"levels\":[" + string.Join(",",
		stars.Select((s, i) => $"{{\"lv\":{i + 1},\"star\":{s},\"highScore\":{100 * s}}}")) + "]}";

	/// <summary>The saved lives as the game leaves them when the last was lost that many minutes ago.</summary>
	public static void SaveLives(int n, double minutesAgo)
	{
		PlayerPrefs.SetInt("LifeCounter", n);
		PlayerPrefs.SetFloat("RunningGameTimeToAdd", 0);
		PlayerPrefs.SetString("TimeSpent_OnApplicationPause", DateTime.Now.AddMinutes(-minutesAgo).ToString());
	}

	/// <summary>Quits the player, lets change alter the saved profile (as time away would), and starts it again on the same data (over assets, if given).</summary>
	public static void Restart(string data, Action change = null, string assets = null)
	{
		Host.Quit();
		change?.Invoke();
		PlayerPrefs.Save();
		Launch(data, assets);
	}

	/// <summary>The player comes back that much later: the times saved under keys move back, then Play to the map.</summary>
	public static void ReturnLater(string data, TimeSpan away, params string[] keys)
	{
		Restart(data, () => {
			foreach (string key in keys) PlayerPrefs.SetString(key, (Convert.ToDateTime(PlayerPrefs.GetString(key)) - away).ToString());
		});
		Menu();
	}

	/// <summary>Clicks a buy button with too few coins: the coin shop opens and no coin is spent.</summary>
	public static void ShortOfCoins(string button)
	{
		int coins = FieldData.main.coin;
		Commands.Click(button);
		Assert.Equal("ShopPanel", UIServer.main.currentPage);
		Assert.Equal(coins, FieldData.main.coin);
	}

	/// <summary>Runs the steps on a phone set to that locale (its number and date formats).</summary>
	public static void InLocale(string culture, Action steps)
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		try { steps(); } finally { CultureInfo.CurrentCulture = before; }
	}

	/// <summary>The seconds a timer text shows ("mm:ss" or "hh:mm:ss").</summary>
	public static int Seconds(string time) => (int)TimeSpan.Parse(time.Length > 5 ? time : "0:" + time, CultureInfo.InvariantCulture).TotalSeconds;

	public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

	public static bool Shown(string path) => GameObject.Find(path) != null;

	public static void NoExceptions() => Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
}
