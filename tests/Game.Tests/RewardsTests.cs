using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Daily gift, lucky wheel and free coins (jobs 15, 17, 18), from the map's menu bar.</summary>
public class RewardsTests
{
	static void Menu() => TestGame.Menu();

	/// <summary>Quits, moves the saved time under key back by away, and starts the player again on the same data.</summary>
	static void Restart(string data, string key = null, TimeSpan away = default)
	{
		Host.Quit();
		if (key != null) PlayerPrefs.SetString(key, (Convert.ToDateTime(PlayerPrefs.GetString(key)) - away).ToString());
		Relaunch(data);
	}

	static void Relaunch(string data)
	{
		PlayerPrefs.Save();
		Commands.Start(data);
		Menu();
	}

	static bool Shown(string path) => GameObject.Find(path) != null;
	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
	static int Boosters() => FieldData.main.boosters.Sum(b => Math.Max(b.number, 0));

	static void Spin(string button)
	{
		Commands.Click(button);
		TestGame.RunUntil(() => Shown("RewardLucky/Get") || Shown("Notify/OK"), 60);
	}

	[Fact]
	public void DailyGiftGivesOneCardThenWaitsADayCountedAcrossRestarts()
	{
		string data = TestGame.Start();
		Menu();
		int coins = FieldData.main.coin, boosters = Boosters();
		Commands.Click("Btn_DailyGift");
		Commands.Click("PlayGift");
		Host.Run(3);
		Assert.True(FieldData.main.coin > coins ^ Boosters() == boosters + 1);
		Assert.True(Shown("DailyGift/Wait") && !Shown("DailyGift/PlayGift"));
		coins = FieldData.main.coin; boosters = Boosters();

		// 23 hours away leave one hour to wait (the time away counted once).
		Restart(data, "TimeSpent_Gift", TimeSpan.FromHours(23));
		Assert.Equal(coins, FieldData.main.coin);
		Assert.Equal(boosters, Boosters());
		Assert.InRange(DailyGift.main.TimeLeft, 3500, 3600);
		Commands.Click("Btn_DailyGift");
		Assert.True(Shown("DailyGift/Wait") && !Shown("DailyGift/PlayGift"));

		Restart(data, "TimeSpent_Gift", TimeSpan.FromHours(1));
		Commands.Click("Btn_DailyGift");
		Assert.True(Shown("DailyGift/PlayGift") && !Shown("DailyGift/Wait"));
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void AnOwnedGiftItemOpensTheWaitingGift()
	{
		string data = TestGame.Start();
		Menu();
		Commands.Click("Btn_DailyGift");
		Commands.Click("PlayGift");
		Host.Run(3);
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.Gift, 1));
		FieldData.main.SaveGameData();

		Restart(data);
		int coins = FieldData.main.coin, boosters = Boosters();
		Commands.Click("Btn_DailyGift");
		Assert.True(Shown("DailyGift/PlayGift"));
		Commands.Click("PlayGift");
		Host.Run(3);
		Assert.True(FieldData.main.getBooster(ConstantObj.Gift) <= 0);
		Assert.True(FieldData.main.coin > coins ^ Boosters() == boosters);
		Assert.Equal("no", PlayerPrefs.GetString("canGift"));
		Assert.True(Shown("DailyGift/Wait"));
	}

	[Fact]
	public void LuckyWheelFreeSpinThenVideoSpinThenCooldown()
	{
		TestGame.Start();
		Menu();
		int coins = FieldData.main.coin;
		Commands.Click("Btn_Lucky");
		Assert.True(Shown("LuckyWheel/Spin") && !Shown("LuckyWheel/WatchSpin"));
		Spin("Spin");
		int won = int.Parse(Text("RewardLucky/Coin").TrimStart('+'));
		Assert.Equal(coins, FieldData.main.coin);
		Commands.Click("Get");
		Assert.Equal(coins + won, FieldData.main.coin);

		Commands.Click("Btn_Lucky");
		Assert.True(Shown("LuckyWheel/WatchSpin") && !Shown("LuckyWheel/Spin"));
		Spin("WatchSpin");
		Host.Run(1);
		Assert.Equal("no", PlayerPrefs.GetString("canFreeLucky"));
		Assert.False(GameObject.Find("LuckyWheel/WatchSpin").GetComponent<Button>().interactable);
		Assert.StartsWith("07:59:", Text("LuckyWheel/Time"));
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void LuckyWheelCooldownCountsTimeAwayOnce()
	{
		string data = TestGame.Start();
		// An hour away, or less to stay on the same day.
		TimeSpan away = TimeSpan.FromSeconds((int)Math.Min(3600, DateTime.Now.TimeOfDay.TotalSeconds - 2));
		PlayerPrefs.SetInt("spin", 0);
		PlayerPrefs.SetString("canFreeLucky", "no");
		PlayerPrefs.SetFloat("FreeLuckyTimeToAdd", 0);
		PlayerPrefs.SetString("TimeSpent_FreeLucky", (DateTime.Now - away).ToString());
		Relaunch(data);
		Assert.InRange(FreeCoinLuckyUtils.main.TimeLeft, 8 * 3600 - away.TotalSeconds - 5, 8 * 3600 - away.TotalSeconds);
	}

	[Fact]
	public void LuckyWheelGivesTheFreeSpinAgainOnANewDay()
	{
		string data = TestGame.Start();
		PlayerPrefs.SetInt("spin", 0);
		PlayerPrefs.SetString("canFreeLucky", "no");
		PlayerPrefs.SetFloat("FreeLuckyTimeToAdd", 0);
		PlayerPrefs.SetString("TimeSpent_FreeLucky", DateTime.Now.AddDays(-1).ToString());
		Relaunch(data);
		Assert.Equal(1, FreeCoinLuckyUtils.main.spin);
		Commands.Click("Btn_Lucky");
		Assert.True(Shown("LuckyWheel/Spin"));
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void LuckyWheelSpinForCoinsCostsItsPriceOrOpensTheCoinShop()
	{
		TestGame.Start();
		Menu();
		Commands.Click("Btn_Lucky");
		Spin("Spin");
		Commands.Click("Get");
		int coins = FieldData.main.coin;
		Commands.Click("Btn_Lucky");
		UnityEngine.Random.InitState(17);   // the disc stops on the empty slice
		Spin("CoinSpin");
		Assert.Equal(coins - 100, FieldData.main.coin);
		Assert.StartsWith("You've nothing", Text("Notify/Text"));
		Commands.Click("Notify/OK");

		FieldData.main.coin = 99;
		Commands.Click("CoinSpin");
		Assert.Equal("ShopPanel", UIServer.main.currentPage);
		Assert.Equal(99, FieldData.main.coin);
	}

	[Fact]
	public void FreeCoinsForAVideoLikeAndShareOnceAndRate()
	{
		TestGame.Start();
		Menu();
		int coins = FieldData.main.coin;
		Commands.Click("Btn_FreeCoin");
		Commands.Click("WatchCoin");
		Assert.Equal(coins + 20, FieldData.main.coin);
		Commands.Click("Notify/OK");
		Host.Run(2);
		Assert.False(GameObject.Find("FreeCoinPopup/WatchCoin").GetComponent<Button>().interactable);
		Assert.StartsWith("23:59:5", Text("WatchCoin/Time"));

		Commands.Click("Like");
		Commands.Click("Share");
		Host.Run(2);
		Assert.Equal(coins + 60, FieldData.main.coin);
		Commands.Click("FreeCoinPopup/Close");
		Commands.Click("Btn_FreeCoin");
		Assert.False(Shown("FreeCoinPopup/Like") || Shown("FreeCoinPopup/Share"));

		Commands.Click("Rate");
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", Host.openedUrls.Last());
		Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void FreeCoinCooldownCountsTheDaysAway()
	{
		string data = TestGame.Start();
		PlayerPrefs.SetString("canFreeIAP", "no");
		PlayerPrefs.SetFloat("FreeIAPTimeToAdd", 0);
		PlayerPrefs.SetString("TimeSpent_FreeIAP", DateTime.Now.AddHours(-25).ToString());
		Relaunch(data);
		Assert.Equal("yes", FreeCoinIAPUtils.main.canFreeIAP);
		Commands.Click("Btn_FreeCoin");
		Assert.True(GameObject.Find("FreeCoinPopup/WatchCoin").GetComponent<Button>().interactable);
	}
}
