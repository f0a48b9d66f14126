/*
 * Drives the game through the test host to check what happens when a level runs out of moves or
 * time, the pause and settings panel, and the lives counter with its timers. Tests start the game,
 * sometimes restart it over the same data with lives or timestamps rewritten in PlayerPrefs, then
 * play or stay on the map and click UI paths through Commands. Lives start at 5 in a fresh game,
 * and the checks read both LivesUtil.LifeCounter and the stored "LifeCounter". Countdown checks
 * run 10 seconds and accept 9 to 11, so a second timer ticking alongside would fail them.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Jobs 8, 10 and 11: out of moves or time, the lose screen, pause and settings, lives.</summary>
public class LosingAndLivesTests
{
	static SessionAssistant Session => SessionAssistant.main;

	/// <summary>A player on the map with n lives, the last lost that many minutes ago.</summary>
	static string StartWithLives(int n, double minutes)
	{
		string data = TestGame.Start();
		// The lives and time of the last loss are written while restarting, so the map opens with
		// them already loaded.
		TestGame.Restart(data, () => TestGame.SaveLives(n, minutes));
		TestGame.Menu();
		return data;
	}

	/// <summary>Swipes the first pair of chips that makes a line, and waits for the board to settle.</summary>
	static void Swap()
	{
		// Waits until the session accepts input before swiping, and afterwards until the swap is
		// finished and the session no longer waits, or play has stopped.
		TestGame.RunUntil(() => !Session.wait);
		TestGame.Swap();
		TestGame.RunUntil(() => !AnimationAssistant.main.swaping && !Session.wait || !Session.isPlaying);
	}

	static void OutOfMoves()
	{
		// With one move left, the next swap runs the level out of moves.
		Session.movesCount = 1;
		Swap();
		TestGame.RunUntil(() => TestGame.Shown("UIServer/UseExtraMovePopup"));
	}

	[Fact]
	public void OutOfTimeAnHourglassAddsTime_DecliningShowsTheLoseScreenAndCostsOneLife()
	{
		TestGame.Start();
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.Hourglass, 2));
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.ExtraMove, 3));
		TestGame.PlayLevel(5);
		Session.timeLeft = 1; // the last second of the level's 90
		TestGame.RunUntil(() => TestGame.Shown("UIServer/UseExtraTimePopup"));
		Assert.Equal("2", TestGame.Text("Canvas/UIServer/UseExtraTimePopup/Count")); // hourglasses, not extra moves

		Commands.Click("Time_1");
		// Clicking the hourglass spends one of the two.
		Assert.Equal(1, FieldData.main.getBooster(ConstantObj.Hourglass));
		Assert.True(Session.isPlaying && Session.timeLeft > 0);
		Assert.False(TestGame.Shown("UIServer/UseExtraTimePopup"));

		TestGame.RunUntil(() => TestGame.Shown("UIServer/UseExtraTimePopup"));
		Commands.Click("UseExtraTimePopup/Close");
		Assert.True(TestGame.Shown("UIServer/LosePopup"));
		Assert.Equal("Level 5 Failed", TestGame.Text("Canvas/UIServer/LosePopup/Title/Text"));
		// Declining the extra time costs one life out of five.
		Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));

		Commands.Click("LosePopup/Retry");
		// Retry starts the level afresh with its full 90 seconds.
		TestGame.RunUntil(() => Session && Session.isPlaying && Session.timeLeft == 90);
		Assert.Equal(4, LivesUtil.LifeCounter);
		TestGame.NoExceptions();
	}

	[Fact]
	public void OnALevelLostBefore_CancellingTheBuyOffersAVideoOnce_WatchingItAddsMoves()
	{
		TestGame.Start();
		FieldData.Level_Flag = FieldData.Number_Flag = FieldData.Limit_Flag = 0;
		TestGame.PlayLevel(2);
		Commands.Click("TopLayout/Setting");
		// Retrying from the settings counts as a level lost before, which the video offer depends
		// on.
		Commands.Click("SettingGamePlay/Retry");
		TestGame.RunUntil(() => Session && Session.isPlaying && Session.CanIAnimate());

		OutOfMoves();
		Commands.Click("Move_1");
		Assert.True(TestGame.Shown("UIServer/ExtraMovePopup"));
		Commands.Click("ExtraMovePopup/Close");
		Commands.Click("WatchMove");
		// The video adds 5 moves to the 0 left.
		Assert.Equal(5, Session.movesCount);
		Assert.True(Session.isPlaying);
		Assert.False(TestGame.Shown("UIServer/VideoPopupMove"));

		// The offer comes once a level: the next cancel loses it, for one more life.
		OutOfMoves();
		Commands.Click("Move_1");
		Commands.Click("ExtraMovePopup/Close");
		Assert.True(TestGame.Shown("UIServer/LosePopup"));
		// Two lives gone from five: one with the settings Retry, one with this loss.
		Assert.Equal(3, LivesUtil.LifeCounter);
		TestGame.NoExceptions();
	}

	[Fact]
	public void TheSettingsPanelStopsPlay_SoundAndMusicAreSavedAndApplied_HomeLeavesTheLevelForALife()
	{
		TestGame.Start();
		TestGame.PlayLevel(2);
		int moves = Session.movesCount;
		Commands.Click("TopLayout/Setting");
		// A swipe while the panel is open must not take a move.
		Swap();
		Assert.Equal(moves, Session.movesCount);
		Commands.Click("SettingGamePlay/Sound");
		Commands.Click("SettingGamePlay/Music");
		Assert.Equal("{\"sound\":false,\"music\":false,\"notification\":true}", PlayerPrefs.GetString("Setting"));
		// The first AudioSource on AudioAssistant is muted by the sound toggle.
		Assert.Equal(0f, GameObject.Find("AudioAssistant").GetComponents<AudioSource>()[0].volume);
		Assert.Equal(0f, AssistantSetting.soundVolume);

		// LargeBtn closes the panel, and the next swipe takes a move again.
		Commands.Click("LargeBtn");
		Swap();
		Assert.Equal(moves - 1, Session.movesCount);

		Commands.Click("TopLayout/Setting");
		Commands.Click("SettingGamePlay/Home");
		// Closing the warning keeps the level going and costs no life; quitting below costs one.
		Commands.Click("WarningPopup/Close");
		Assert.True(Session.isPlaying);
		Assert.Equal(5, LivesUtil.LifeCounter);
		Commands.Click("SettingGamePlay/Home");
		Commands.Click("WarningPopup/Quit");
		TestGame.RunUntil(() => Commands.SceneName() == "Menu");
		Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));
		TestGame.NoExceptions();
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
		// While the panel is open the clock must not move for 3 seconds.
		Host.Run(3);
		Assert.Equal(left, Session.timeLeft);
		Commands.Click("LargeBtn");
		Host.Run(3);
		// After closing, 3 seconds should take about 3 seconds off, within half a second either
		// way.
		Assert.InRange(Session.timeLeft, left - 3.5f, left - 2.5f);
	}

	[Fact]
	public void UnlimitedLivesKeepEveryLifeOnRetry_TheyEndAfterMoreThanADayAway()
	{
		string data = TestGame.Start();
		TestGame.Menu();
		NotificationCenter.DefaultCenter.PostNotification(null, "RewardLimitLives");
		Assert.True(GameObject.Find("UnlimitedLives"));
		TestGame.PlayLevel(2);
		Commands.Click("TopLayout/Setting");
		Commands.Click("SettingGamePlay/Retry");
		TestGame.RunUntil(() => Session && Session.isPlaying);
		Assert.Equal(5, LivesUtil.LifeCounter);

		// Back 25 hours later as timed from "TimeSpent_LimitLive", the unlimited lives have ended.
		TestGame.ReturnLater(data, TimeSpan.FromHours(25), "TimeSpent_LimitLive");
		Assert.Equal(0, PlayerPrefs.GetInt("FreeLive"));
		Assert.False(GameObject.Find("UnlimitedLives"));
		TestGame.NoExceptions();
	}

	[Fact]
	public void UnlimitedLivesTickOnceASecond_AfterFocusAndAfterARewardThatRanOutWhilePaused()
	{
		string data = TestGame.Start();
		TestGame.Menu();
		NotificationCenter.DefaultCenter.PostNotification(null, "RewardLimitLives");
		TestGame.Restart(data);
		TestGame.Menu();
		LivesReward reward = GameObject.Find("LivesReward").GetComponent<LivesReward>();
		reward.SendMessage("OnApplicationFocus", true);
		Host.Frame();
		int left = TestGame.Seconds(TestGame.Text("UnlimitedLives/Time"));
		Host.Run(10);
		Assert.InRange(left - TestGame.Seconds(TestGame.Text("UnlimitedLives/Time")), 9, 11);

		reward.SendMessage("OnApplicationPause", true);
		// The reward's start is set 3 hours back, so when focus returns it has run out.
		PlayerPrefs.SetString("TimeSpent_LimitLive", DateTime.Now.AddHours(-3).ToString());
		reward.SendMessage("OnApplicationFocus", true);
		Assert.False(GameObject.Find("UnlimitedLives"));
		NotificationCenter.DefaultCenter.PostNotification(null, "RewardLimitLives");
		Host.Frame();
		left = TestGame.Seconds(TestGame.Text("UnlimitedLives/Time"));
		Host.Run(10);
		Assert.InRange(left - TestGame.Seconds(TestGame.Text("UnlimitedLives/Time")), 9, 11);
		TestGame.NoExceptions();
	}

	[Fact]
	public void ALifeComesBackEach15MinutesAway_UpTo5()
	{
		// 2 lives, lost 20 minutes ago: one 15-minute step gives 3, and 5 minutes into the next
		// leaves about 10, shown as "09:5x".
		string data = StartWithLives(2, 20);
		Assert.Equal("3", TestGame.Text("Canvas/Menu/Btn_Lives/Count"));
		Assert.StartsWith("09:5", TestGame.Text("Canvas/Menu/Btn_Lives/Time"));

		// Focus coming back on the map leaves one countdown running.
		LivesUtil.main.SendMessage("OnApplicationFocus", true);
		Host.Frame();
		int left = TestGame.Seconds(TestGame.Text("Canvas/Menu/Btn_Lives/Time"));
		Host.Run(10);
		Assert.InRange(left - TestGame.Seconds(TestGame.Text("Canvas/Menu/Btn_Lives/Time")), 9, 11);

		// Two hours away is eight 15-minute steps, but lives stop at 5 and the timer shows MAX.
		TestGame.ReturnLater(data, TimeSpan.FromHours(2), "TimeSpent_OnApplicationPause");
		Assert.Equal("5", TestGame.Text("Canvas/Menu/Btn_Lives/Count"));
		Assert.Equal("MAX", TestGame.Text("Canvas/Menu/Btn_Lives/Time"));

		// Where a dot groups thousands, 20 minutes away still give one life.
		TestGame.InLocale("de-DE", () => StartWithLives(2, 20));
		Assert.Equal("3", TestGame.Text("Canvas/Menu/Btn_Lives/Count"));
		TestGame.NoExceptions();
	}

	[Fact]
	public void AFreeLifeByVideo_OnceADay()
	{
		// 3 lives, none lost recently.
		string data = StartWithLives(3, 0);
		Commands.Click("Btn_Lives");
		// A skipped video shows a notice and gives no life.
		Advertisement.NextResult = ShowResult.Skipped;
		Commands.Click("WatchLive");
		Assert.Equal("Video has been skipped!", TestGame.Text("Canvas/UIServer/Notify/Text"));
		Assert.Equal(3, LivesUtil.LifeCounter);
		Commands.Click("Notify/OK");
		// The second watch gives a life: 3 becomes 4, and the offer then disappears.
		Commands.Click("WatchLive");
		Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));
		Commands.Click("Btn_Lives");
		Assert.False(GameObject.Find("WatchLive"));

		// The day counts from the video, not from the last quit.
		TestGame.ReturnLater(data, TimeSpan.FromHours(13), "TimeSpent_FreeLive");
		Commands.Click("Btn_Lives");
		Assert.False(GameObject.Find("WatchLive"));
		// 13 and 12 hours make 25 from the video, past a day, so the offer returns.
		TestGame.ReturnLater(data, TimeSpan.FromHours(12), "TimeSpent_FreeLive");
		Commands.Click("Btn_Lives");
		Assert.True(GameObject.Find("WatchLive"));
		TestGame.NoExceptions();
	}
}
