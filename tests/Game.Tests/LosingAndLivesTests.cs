using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8, 10 and 11: out of moves or time, the lose screen, pause and settings, lives.</summary>
public class LosingAndLivesTests : IDisposable
{
	// A retry leaves the map set to open the level popup; the next test's player starts fresh, without it.
	public void Dispose() => LevelButtonMap.reachMapFlag = false;

	static SessionAssistant Session => SessionAssistant.main;

	static void Menu() => TestGame.Menu();

	/// <summary>Quits the player, changes the saved profile as time away would, and starts it again on the same data.</summary>
	static void Restart(string data, Action away)
	{
		Commands.Execute("quit");
		away();
		PlayerPrefs.Save();
		Commands.Start(data);
	}

	static string Ago(double minutes) => DateTime.Now.AddMinutes(-minutes).ToString();

	/// <summary>The saved lives as the game leaves them when the last was lost that many minutes ago.</summary>
	static void Lives(int n, double minutes)
	{
		PlayerPrefs.SetInt("LifeCounter", n);
		PlayerPrefs.SetFloat("RunningGameTimeToAdd", 0);
		PlayerPrefs.SetString("TimeSpent_OnApplicationPause", Ago(minutes));
	}

	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
	static bool Shown(string page) => GameObject.Find("Canvas/UIServer/" + page);

	/// <summary>Swipes the first pair of chips that makes a line, and waits for the board to settle.</summary>
	static void Swap()
	{
		TestGame.RunUntil(() => !Session.wait);
		var m = FieldAssistant.main.slots.Values.SelectMany(a => new[] { FieldAssistant.main.GetSlot(a.x + 1, a.y), FieldAssistant.main.GetSlot(a.x, a.y + 1) }, (a, b) => (a, b))
			.First(p => p.b && Session.CanSwap(p.a, p.b) && Session.SwapKind(p.a, p.b) > 0);
		Commands.Drag(m.a.x, m.a.y, m.b.x, m.b.y);
		TestGame.RunUntil(() => !AnimationAssistant.main.swaping && !Session.wait || !Session.isPlaying);
	}

	static void OutOfMoves()
	{
		Session.movesCount = 1;
		Swap();
		TestGame.RunUntil(() => Shown("UseExtraMovePopup"));
	}

	static void NoExceptions() => Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));

	[Fact]
	public void OutOfTimeAnHourglassAddsTime_DecliningShowsTheLoseScreenAndCostsOneLife()
	{
		TestGame.Start();
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.Hourglass, 2));
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.ExtraMove, 3));
		TestGame.PlayLevel(5);
		Session.timeLeft = 1; // the last second of the level's 90
		TestGame.RunUntil(() => Shown("UseExtraTimePopup"));
		Assert.Equal("2", Text("Canvas/UIServer/UseExtraTimePopup/Count")); // hourglasses, not extra moves

		Commands.Click("Time_1");
		Assert.Equal(1, FieldData.main.getBooster(ConstantObj.Hourglass));
		Assert.True(Session.isPlaying && Session.timeLeft > 0);
		Assert.False(Shown("UseExtraTimePopup"));

		TestGame.RunUntil(() => Shown("UseExtraTimePopup"));
		Commands.Click("UseExtraTimePopup/Close");
		Assert.True(Shown("LosePopup"));
		Assert.Equal("Level 5 Failed", Text("Canvas/UIServer/LosePopup/Title/Text"));
		Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));

		Commands.Click("LosePopup/Retry");
		TestGame.RunUntil(() => Session && Session.isPlaying && Session.timeLeft == 90);
		Assert.Equal(4, LivesUtil.LifeCounter);
		NoExceptions();
	}

	[Fact]
	public void OnALevelLostBefore_CancellingTheBuyOffersAVideoOnce_WatchingItAddsMoves()
	{
		TestGame.Start();
		FieldData.Level_Flag = FieldData.Number_Flag = FieldData.Limit_Flag = 0;
		TestGame.PlayLevel(2);
		Commands.Click("TopLayout/Setting");
		Commands.Click("SettingGamePlay/Retry");
		TestGame.RunUntil(() => Session && Session.isPlaying && Session.CanIAnimate());

		OutOfMoves();
		Commands.Click("Move_1");
		Assert.True(Shown("ExtraMovePopup"));
		Commands.Click("ExtraMovePopup/Close");
		Commands.Click("WatchMove");
		Assert.Equal(5, Session.movesCount);
		Assert.True(Session.isPlaying);
		Assert.False(Shown("VideoPopupMove"));

		// The offer comes once a level: the next cancel loses it, for one more life.
		OutOfMoves();
		Commands.Click("Move_1");
		Commands.Click("ExtraMovePopup/Close");
		Assert.True(Shown("LosePopup"));
		Assert.Equal(3, LivesUtil.LifeCounter);
		NoExceptions();
	}

	[Fact]
	public void TheSettingsPanelStopsPlay_SoundAndMusicAreSavedAndApplied_HomeLeavesTheLevelForALife()
	{
		TestGame.Start();
		TestGame.PlayLevel(2);
		int moves = Session.movesCount;
		Commands.Click("TopLayout/Setting");
		Swap();
		Assert.Equal(moves, Session.movesCount);
		Commands.Click("SettingGamePlay/Sound");
		Commands.Click("SettingGamePlay/Music");
		Assert.Equal("{\"sound\":false,\"music\":false,\"notification\":true}", PlayerPrefs.GetString("Setting"));
		Assert.Equal(0f, GameObject.Find("AudioAssistant").GetComponents<AudioSource>()[0].volume);
		Assert.Equal(0f, AssistantSetting.soundVolume);

		Commands.Click("LargeBtn");
		Swap();
		Assert.Equal(moves - 1, Session.movesCount);

		Commands.Click("TopLayout/Setting");
		Commands.Click("SettingGamePlay/Home");
		Commands.Click("WarningPopup/Close");
		Assert.True(Session.isPlaying);
		Assert.Equal(5, LivesUtil.LifeCounter);
		Commands.Click("SettingGamePlay/Home");
		Commands.Click("WarningPopup/Quit");
		TestGame.RunUntil(() => Commands.SceneName() == "Menu");
		Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));
		NoExceptions();
	}

	[Fact]
	public void TheSettingsPanelStopsTheClockOfATimedLevel()
	{
		TestGame.Start();
		TestGame.PlayLevel(5);
		Swap();
		Host.Run(1);
		Commands.Click("TopLayout/Setting");
		float left = Session.timeLeft;
		Host.Run(3);
		Assert.Equal(left, Session.timeLeft);
		Commands.Click("LargeBtn");
		Host.Run(3);
		Assert.InRange(Session.timeLeft, left - 3.5f, left - 2.5f);
	}

	[Fact]
	public void UnlimitedLivesKeepEveryLifeOnRetry_TheyEndAfterMoreThanADayAway()
	{
		string data = TestGame.Start();
		Menu();
		NotificationCenter.DefaultCenter.PostNotification(null, "RewardLimitLives");
		Assert.True(GameObject.Find("UnlimitedLives"));
		TestGame.PlayLevel(2);
		Commands.Click("TopLayout/Setting");
		Commands.Click("SettingGamePlay/Retry");
		TestGame.RunUntil(() => Session && Session.isPlaying);
		Assert.Equal(5, LivesUtil.LifeCounter);

		Restart(data, () => PlayerPrefs.SetString("TimeSpent_LimitLive", Ago(25 * 60)));
		Menu();
		Assert.Equal(0, PlayerPrefs.GetInt("FreeLive"));
		Assert.False(GameObject.Find("UnlimitedLives"));
		NoExceptions();
	}

	[Fact]
	public void ALifeComesBackEach15MinutesAway_UpTo5()
	{
		string data = TestGame.Start();
		Restart(data, () => Lives(2, 20));
		Menu();
		Assert.Equal("3", Text("Canvas/Menu/Btn_Lives/Count"));
		Assert.StartsWith("09:5", Text("Canvas/Menu/Btn_Lives/Time"));

		Restart(data, () => PlayerPrefs.SetString("TimeSpent_OnApplicationPause", Ago(120)));
		Menu();
		Assert.Equal("5", Text("Canvas/Menu/Btn_Lives/Count"));
		Assert.Equal("MAX", Text("Canvas/Menu/Btn_Lives/Time"));
		NoExceptions();
	}

	[Fact]
	public void AFreeLifeByVideo_OnceADay()
	{
		string data = TestGame.Start();
		Restart(data, () => Lives(3, 0));
		Menu();
		Commands.Click("Btn_Lives");
		Advertisement.NextResult = ShowResult.Skipped;
		Commands.Click("WatchLive");
		Assert.Equal("Video has been skipped!", Text("Canvas/UIServer/Notify/Text"));
		Assert.Equal(3, LivesUtil.LifeCounter);
		Commands.Click("Notify/OK");
		Commands.Click("WatchLive");
		Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));
		Commands.Click("Btn_Lives");
		Assert.False(GameObject.Find("WatchLive"));

		Restart(data, () => PlayerPrefs.SetString("TimeSpent_FreeLive", Ago(25 * 60)));
		Menu();
		Commands.Click("Btn_Lives");
		Assert.True(GameObject.Find("WatchLive"));
		NoExceptions();
	}
}
