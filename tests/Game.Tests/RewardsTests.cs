/*
 * Drives the daily gift, lucky wheel and free-coin popups from the map through clicks, and checks
 * what each pays and how long each then waits. Boosters and Spin are shared helpers: one sums
 * owned boosters so a prize can be told from coins, the other presses a spin button and waits for
 * its result. The timer tests keep the data string from TestGame.Start and pass it to
 * TestGame.ReturnLater with a span of time away and the TimeSpent_ keys involved, then read the
 * remaining wait. Fixed UnityEngine.Random seeds decide where a pick or the wheel lands.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Daily gift, lucky wheel and free coins (jobs 15, 17, 18), from the map's menu bar.</summary>
public class RewardsTests
{
	/// <summary>
	/// Negative counts, such as the -1 an unowned booster can show, count as zero, so counts 2, -1
	/// and 3 sum to 5 rather than 4.
	/// </summary>
	static int Boosters() => FieldData.main.boosters.Sum(b => Math.Max(b.number, 0));

	static void Spin(string button)
	{
		Commands.Click(button);
		// Either the reward's Get button or the notice's OK ends the wait, so a win and the empty
		// slice both return; the wait gives up at 60.
		TestGame.RunUntil(() => TestGame.Shown("RewardLucky/Get") || TestGame.Shown("Notify/OK"), 60);
	}

	[Fact]
	public void DailyGiftGivesOneCardThenWaitsADayCountedAcrossRestarts()
	{
		string data = TestGame.Start();
		TestGame.Menu();
		int coins = FieldData.main.coin, boosters = Boosters();
		Commands.Click("Btn_DailyGift");
		Commands.Click("PlayGift");
		Host.Run(3);
		// The XOR passes only when exactly one of "coins went up" and "one more booster" holds, so
		// a gift that paid both, or nothing, fails.
		Assert.True(FieldData.main.coin > coins ^ Boosters() == boosters + 1);
		Assert.True(TestGame.Shown("DailyGift/Wait") && !TestGame.Shown("DailyGift/PlayGift"));
		// These new baselines let the checks after the restart show that no second card was paid.
		coins = FieldData.main.coin; boosters = Boosters();

		// 23 hours away leave one hour to wait (the time away counted once).
		TestGame.ReturnLater(data, TimeSpan.FromHours(23), "TimeSpent_Gift");
		Assert.Equal(coins, FieldData.main.coin);
		Assert.Equal(boosters, Boosters());
		// TimeLeft is in seconds: 23 hours away leave 3600, and the range allows up to 100 seconds
		// to pass during the restart.
		Assert.InRange(DailyGift.main.TimeLeft, 3500, 3600);
		Commands.Click("Btn_DailyGift");
		Assert.True(TestGame.Shown("DailyGift/Wait") && !TestGame.Shown("DailyGift/PlayGift"));

		// One more hour brings the time away to 24 hours, so the gift is playable again.
		TestGame.ReturnLater(data, TimeSpan.FromHours(1), "TimeSpent_Gift");
		Commands.Click("Btn_DailyGift");
		Assert.True(TestGame.Shown("DailyGift/PlayGift") && !TestGame.Shown("DailyGift/Wait"));
		TestGame.NoExceptions();
	}

	[Fact]
	public void AnOwnedGiftItemOpensTheWaitingGift()
	{
		string data = TestGame.Start();
		TestGame.Menu();
		Commands.Click("Btn_DailyGift");
		Commands.Click("PlayGift");
		Host.Run(3);
		// The Gift item is saved before the restart so that it is part of the loaded game.
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.Gift, 1));
		FieldData.main.SaveGameData();

		TestGame.Restart(data);
		TestGame.Menu();
		int coins = FieldData.main.coin, boosters = Boosters();
		Commands.Click("Btn_DailyGift");
		// The owned item shows PlayGift even though the daily wait is running.
		Assert.True(TestGame.Shown("DailyGift/PlayGift"));
		Commands.Click("PlayGift");
		Host.Run(3);
		// The check allows 0 or less, since a spent booster can read -1, as in the shop tests.
		Assert.True(FieldData.main.getBooster(ConstantObj.Gift) <= 0);
		// The Gift item itself is a booster and is used up. A booster prize adds one back, leaving
		// the sum equal. A coin prize leaves the sum one lower while coins rise, so exactly one
		// side of the XOR holds.
		Assert.True(FieldData.main.coin > coins ^ Boosters() == boosters);
		Assert.Equal("no", PlayerPrefs.GetString("canGift"));
		Assert.True(TestGame.Shown("DailyGift/Wait"));
	}

	[Fact]
	public void AGiftPlayOrPickGivesOneCardThoughPressedAgain_ItCanPay1000_AndAPlayWhileWaitingLeavesCloseWorking()
	{
		TestGame.Start();
		TestGame.Menu();
		// There are two Gift items: one is spent by the double press, and the other is left for
		// the last play, which starts the wait.
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.Gift, 2));
		int coins = FieldData.main.coin, boosters = Boosters();
		Commands.Click("Btn_DailyGift");
		// The component is kept so that SelectItem and PlayGift can be called directly later,
		// bypassing the buttons.
		DailyGiftUtil gift = UnityEngine.Object.FindObjectOfType<DailyGiftUtil>();
		Commands.Click("PlayGift");
		Host.Run(1.2f);
		// This second press, 1.2 seconds after the first, must not grant a second card; the count
		// dropping from 2 to 1 shows that only one item was used.
		Commands.Click("PlayGift");
		Host.Run(3);
		Assert.Equal(1, FieldData.main.getBooster(ConstantObj.Gift));
		Assert.True(FieldData.main.coin > coins ^ Boosters() == boosters);

		coins = FieldData.main.coin; boosters = Boosters();
		UnityEngine.Random.InitState(8);   // the pick lands on the 1000 coins
		gift.SelectItem();
		Host.Run(0.5f);
		// Two more calls in the same frame, after one already started, must still pay the 1000
		// once.
		gift.SelectItem();
		gift.SelectItem();
		Host.Run(2);
		Assert.Equal(coins + 1000, FieldData.main.coin);
		Assert.Equal(boosters, Boosters());

		Commands.Click("PlayGift");   // the last Gift item: the wait begins
		Host.Run(3);
		// PlayGift is called directly while the wait runs; Escape must still close the popup,
		// leaving no current page.
		gift.PlayGift();
		Commands.Execute("key escape");
		Assert.Equal("", UIServer.main.currentPage);
	}

	[Fact]
	public void LuckyWheelFreeSpinThenVideoSpinThenCooldown_TimeAwayCountsOnceAndANewDayGivesTheFreeSpin()
	{
		string data = TestGame.Start();
		TestGame.Menu();
		int coins = FieldData.main.coin;
		Commands.Click("Btn_Lucky");
		// On a first open, only the free spin is offered.
		Assert.True(TestGame.Shown("LuckyWheel/Spin") && !TestGame.Shown("LuckyWheel/WatchSpin"));
		Spin("Spin");
		// The prize is read from the "+N" label. Coins stay the same until Get is pressed.
		int won = int.Parse(TestGame.Text("RewardLucky/Coin").TrimStart('+'));
		Assert.Equal(coins, FieldData.main.coin);
		Commands.Click("Get");
		Assert.Equal(coins + won, FieldData.main.coin);

		Commands.Click("Btn_Lucky");
		// Once the free spin is used, the video spin replaces it.
		Assert.True(TestGame.Shown("LuckyWheel/WatchSpin") && !TestGame.Shown("LuckyWheel/Spin"));
		Spin("WatchSpin");
		Host.Run(1);
		Assert.Equal("no", PlayerPrefs.GetString("canFreeLucky"));
		Assert.False(GameObject.Find("LuckyWheel/WatchSpin").GetComponent<Button>().interactable);
		// After the video spin the wait shows as 8 hours, just started.
		Assert.StartsWith("07:59:", TestGame.Text("LuckyWheel/Time"));

		// An hour away, or less to stay on the same day.
		TimeSpan away = TimeSpan.FromSeconds((int)Math.Min(3600, DateTime.Now.TimeOfDay.TotalSeconds - 2));
		TestGame.ReturnLater(data, away, "TimeSpent_FreeLucky");
		// With 3600 seconds away, the range is 25190 to 25200 seconds left, allowing 10 seconds
		// for the restart itself.
		Assert.InRange(FreeCoinLuckyUtils.main.TimeLeft, 8 * 3600 - away.TotalSeconds - 10, 8 * 3600 - away.TotalSeconds);
		// A full day away crosses midnight, so one free spin is back and the Spin button returns.
		TestGame.ReturnLater(data, TimeSpan.FromDays(1), "TimeSpent_FreeLucky");
		Assert.Equal(1, FreeCoinLuckyUtils.main.spin);
		Commands.Click("Btn_Lucky");
		Assert.True(TestGame.Shown("LuckyWheel/Spin"));
		TestGame.NoExceptions();
	}

	[Fact]
	public void LuckyWheelSpinForCoinsCostsItsPriceOrOpensTheCoinShop()
	{
		TestGame.Start();
		TestGame.Menu();
		Commands.Click("Btn_Lucky");
		Spin("Spin");
		// The free spin is used first so that the wheel offers the paid CoinSpin.
		Commands.Click("Get");
		int coins = FieldData.main.coin;
		Commands.Click("Btn_Lucky");
		UnityEngine.Random.InitState(17);   // the disc stops on the empty slice
		Spin("CoinSpin");
		// A spin costs 100, and the seeded empty slice adds nothing back, so the drop is exactly
		// the price.
		Assert.Equal(coins - 100, FieldData.main.coin);
		Assert.StartsWith("You've nothing", TestGame.Text("Notify/Text"));
		Commands.Click("Notify/OK");

		// 99 is one coin short of the 100 price.
		FieldData.main.coin = 99;
		TestGame.ShortOfCoins("CoinSpin");
	}

	[Fact]
	public void FreeCoinsForAVideoLikeAndShareOnceAndRate_TheVideoComesBackAfterADayAway()
	{
		string data = TestGame.Start();
		TestGame.Menu();
		int coins = FieldData.main.coin;
		Commands.Click("Btn_FreeCoin");
		Commands.Click("WatchCoin");
		// The video pays 20 at once, before the notice is closed.
		Assert.Equal(coins + 20, FieldData.main.coin);
		Commands.Click("Notify/OK");
		Host.Run(2);
		Assert.False(GameObject.Find("FreeCoinPopup/WatchCoin").GetComponent<Button>().interactable);
		// The countdown reads just under 24 hours.
		Assert.StartsWith("23:59:5", TestGame.Text("WatchCoin/Time"));

		Commands.Click("Like");
		Commands.Click("Share");
		Host.Run(2);
		// Like and Share add 20 each, so the total gain is 20 + 20 + 20 = 60.
		Assert.Equal(coins + 60, FieldData.main.coin);
		Commands.Click("FreeCoinPopup/Close");
		Commands.Click("Btn_FreeCoin");
		// After the popup is reopened, neither button is shown, so each pays only once.
		Assert.False(TestGame.Shown("FreeCoinPopup/Like") || TestGame.Shown("FreeCoinPopup/Share"));

		Commands.Click("Rate");
		// Rate opens the store page, which the host records as the last opened URL.
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", Host.openedUrls.Last());

		// A day and an hour away: the days count too.
		TestGame.ReturnLater(data, TimeSpan.FromHours(25), "TimeSpent_FreeIAP");
		// The flag is the string "yes" or "no", not a bool.
		Assert.Equal("yes", FreeCoinIAPUtils.main.canFreeIAP);
		Commands.Click("Btn_FreeCoin");
		Assert.True(GameObject.Find("FreeCoinPopup/WatchCoin").GetComponent<Button>().interactable);
		TestGame.NoExceptions();
	}

	[Fact]
	public void WithTheRemoteWaitTimesNotLoadedTheVideoSpinAndTheVideoCoinsStillWait()
	{
		TestGame.Start();
		CC_Interface.Current.timeToWatchSpin = CC_Interface.Current.timeToWatchFree = 0;   // the remote config has not answered yet
		TestGame.Menu();
		// The menu runs for 5 seconds with both wait times at zero before any spin, so the zeros
		// are in effect.
		Host.Run(5);
		Commands.Click("Btn_Lucky");
		Spin("Spin");
		Commands.Click("Get");
		Commands.Click("Btn_Lucky");
		Spin("WatchSpin");
		Host.Run(1);
		// A zero remote wait must not end the video-spin wait at once: the flag stays "no", and
		// the countdown still starts from 8 hours.
		Assert.Equal("no", FreeCoinLuckyUtils.main.canFreeLucky);
		Assert.StartsWith("07:59:", TestGame.Text("LuckyWheel/Time"));

		// Get takes the video spin's prize so that the free-coin popup can open.
		Commands.Click("Get");
		Commands.Click("Btn_FreeCoin");
		Commands.Click("WatchCoin");
		Commands.Click("Notify/OK");
		Host.Run(2);
		Assert.Equal("no", FreeCoinIAPUtils.main.canFreeIAP);
		// The video-coin wait likewise still starts from 24 hours.
		Assert.StartsWith("23:59:5", TestGame.Text("WatchCoin/Time"));
	}
}
