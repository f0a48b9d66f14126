/*
 * Plays the coin shop, in-level booster buys, limited-time pack offers and the subscription daily
 * pack through clicks. It checks coin debits, booster counts and the GameData JSON saved in
 * PlayerPrefs. Menu sets a known balance on the map. Fresh resets the static IAPSpecialOne
 * counters, which otherwise carry over between tests in the same process. RunOut and Lose end a
 * level so that the offers shown with a loss can be checked. Offer timers are set up by writing
 * their TimeToAdd and TimeSpent_ keys, and checked through the "00:59:5" countdown text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12 (shop with coins), 14 (limited offers) and 16 (daily pack claim), from the player.</summary>
public class ShopTests
{
	/// <summary>A returning player: Play goes to the map.</summary>
	static void Menu(int coins = 1000)
	{
		TestGame.Menu();
		// The balance is set after the map opens, and callers rely on the exact figure: 1000 less
		// a 300 booster gives the 700 checked below.
		FieldData.main.coin = coins;
	}

	static void Fresh()
	{
		TestGame.Start();
		// These fields are static, so values from an earlier test would otherwise change which
		// offer comes up.
		IAPSpecialOne.number = IAPSpecialOne.times = 1;
		IAPSpecialOne.loop = false;
	}

	static void Swap()
	{
		// The swap waits for a settled board that may animate, so that it counts as a move.
		TestGame.RunUntil(() => !SessionAssistant.main.wait && SessionAssistant.main.CanIAnimate());
		TestGame.Swap();
	}

	/// <summary>Plays the last move or second of the level; the offer of extra moves or time comes up.</summary>
	static void RunOut()
	{
		// A timer level is ended by cutting its time to 0.1 seconds; a move level gets one move
		// left, and one swap spends it.
		if (DataAssistant.main.levelProfile.gameMode == GameMode.Timer) SessionAssistant.main.timeLeft = 0.1f;
		else {
			SessionAssistant.main.movesCount = 1;
			Swap();
		}
		// The "UseExtra" prefix matches both the extra-moves page and the extra-time page.
		TestGame.RunUntil(() => UIServer.main.currentPage.StartsWith("UseExtra"));
	}

	static void Lose()
	{
		RunOut();
		// The close button's path is built from the current page name, so either offer is refused
		// and the loss follows.
		Commands.Click(UIServer.main.currentPage + "/Close");
	}

	[Fact]
	public void ShopSellsABoosterForCoinsAndTheInventoryShowsIt()
	{
		TestGame.Start();
		Menu();
		Commands.Click("Btn_Shop");
		Commands.Click("MagicBook/Shop_Btn");

		// The price is 300 (1000 to 700) for a pack of three books, saved as booster id 1 with
		// number 3.
		Assert.Equal(700, FieldData.main.coin);
		// The saved JSON is checked as well as memory, so the purchase survives a reload.
		Assert.Contains("\"boosters\":[{\"id\":1,\"number\":3}]", PlayerPrefs.GetString("GameData"));
		Assert.Contains("coin\":700", PlayerPrefs.GetString("GameData"));
		Assert.Equal("3", TestGame.Text("PurchasePopup/Item/Text"));
		Commands.Click("PurchasePopup/OK");
		Commands.Click("ShopPanel/Close");
		Commands.Click("Btn_Storage");
		Assert.Equal("3", TestGame.Text("ItemStoragePopup/Items/1/Text"));
		Assert.Equal("700", TestGame.Text("ItemStoragePopup/Coins"));
	}

	[Fact]
	public void BoosterBoughtInALevelOpensTheCoinShopWhenShortOrCountsOnTheBoard()
	{
		TestGame.Start();
		TestGame.PlayLevel(1);
		FieldData.main.coin = 200;
		Commands.Click("Wand_3");
		TestGame.ShortOfCoins("MagicWandPopup/Buy");
		Assert.True(GameObject.Find("ShopPanel/Coins").GetComponent<Toggle>().isOn);
		// The balance of 200 is below the wand's price of 250 (300 to 50 below), so nothing is
		// bought, and the count stays at -1.
		Assert.Equal(-1, FieldData.main.getBooster(ConstantObj.MagicWand));

		Commands.Click("ShopPanel/Close");
		FieldData.main.coin = 300;
		Commands.Click("MagicWandPopup/Buy");
		Assert.Equal(50, FieldData.main.coin);
		// The bought wands show on the level's booster button at once, and the buy popup closes.
		Assert.Equal("3", TestGame.Text("Wand_3/Number/Text"));
		Assert.Null(GameObject.Find("MagicWandPopup"));
		Assert.True(GameObject.Find("Wand_3").GetComponent<Button>().interactable);
	}

	[Theory]
	[InlineData(1, "Move_1", "ExtraMovePopup")]
	[InlineData(5, "Time_1", "HourglassPopup")]
	public void ExtraMoveOrHourglassBoughtWhenOutGoesOnTheBoard(int level, string use, string shop)
	{
		TestGame.Start();
		TestGame.PlayLevel(level);
		FieldData.main.coin = 1000;
		RunOut();
		Commands.Click(use);
		Commands.Click(shop + "/Buy");

		// Either item costs 150 (1000 to 850).
		Assert.Equal(850, FieldData.main.coin);
		// Id 11 on the move level and id 7 on the timer level must not be saved, because the
		// bought item is used on the board at once, not stored.
		Assert.DoesNotContain("\"id\":" + (level == 1 ? 11 : 7), PlayerPrefs.GetString("GameData"));
		// Level 1 gets back one move; level 5 gets time back.
		Assert.True(level == 1 ? SessionAssistant.main.movesCount == 1 : SessionAssistant.main.timeLeft > 0);
		Assert.True(SessionAssistant.main.isPlaying);
		Assert.Equal("", UIServer.main.currentPage);
	}

	[Fact]
	public void LivesBoughtOnTheMoreLivesPageFillUpToFive()
	{
		TestGame.Start();
		Menu();
		FieldData.main.UpdateLive(2);
		Commands.Click("Btn_Lives");
		Commands.Click("MoreLives/Buy");

		// Filling lives to five costs 100, and the count of five is in memory, in LifeCounter and
		// in the saved JSON alike.
		Assert.Equal(900, FieldData.main.coin);
		Assert.Equal(5, LivesUtil.LifeCounter);
		Assert.Equal(5, PlayerPrefs.GetInt("LifeCounter"));
		Assert.Contains("\"live\":5", PlayerPrefs.GetString("GameData"));
	}

	[Fact]
	public void GiftBoughtWhileWaitingMakesTheDailyGiftPlayable()
	{
		TestGame.Start();
		Menu();
		Commands.Click("Btn_DailyGift");
		Commands.Click("PlayGift");
		Host.Run(3);
		// Playing the free gift starts the wait, which sets canGift to "no".
		Assert.Equal("no", PlayerPrefs.GetString("canGift"));

		Commands.Click("DailyGift/Buy");
		// Buying a Gift costs 100, adds one item and turns canGift back to "yes".
		Assert.Equal(900, FieldData.main.coin);
		Assert.Equal(1, FieldData.main.getBooster(ConstantObj.Gift));
		Assert.Equal("yes", PlayerPrefs.GetString("canGift"));
		Commands.Click("PurchasePopup/OK");
		Commands.Click("PlayGift");
		Host.Run(3);
		// Once spent, the item count reads -1, not 0, and the wait is back.
		Assert.Equal(-1, FieldData.main.getBooster(ConstantObj.Gift));
		Assert.Equal("no", PlayerPrefs.GetString("canGift"));
	}

	[Fact]
	public void BlastTimerBoughtBackLetsPlayGoOn()
	{
		TestGame.Start();
		TestGame.RunUntil(() => DataAssistant.main.isLoadDataDone);
		// Level 1 is loaded directly, without going through the map.
		DataAssistant.main.level = 1;
		DataAssistant.main.LoadLevel();
		// A trap that blasts after one move, as a level's info file sets it.
		DataAssistant.main.levelInfo.blast.Add(40);
		DataAssistant.main.levelInfo.max = 1;
		TestGame.RunUntil(() => SessionAssistant.main != null && SessionAssistant.main.isPlaying && SessionAssistant.main.CanIAnimate());
		// 200 coins pay for one buy-back of 125 (down to 75) but not a second, which the last
		// check expects.
		FieldData.main.coin = 200;
		Swap();
		TestGame.RunUntil(() => UIServer.main.currentPage == "BlastPopup");
		Commands.Click("BlastPopup/Buy");

		Assert.Equal(75, FieldData.main.coin);
		Assert.Contains("coin\":75", PlayerPrefs.GetString("GameData"));
		// After the buy-back, no page is open and play goes on.
		Assert.Equal("", UIServer.main.currentPage);
		Assert.True(SessionAssistant.main.isPlaying);
		Swap();
		TestGame.RunUntil(() => UIServer.main.currentPage == "BlastPopup");
		TestGame.ShortOfCoins("BlastPopup/Buy");
	}

	[Fact]
	public void SalePricesShownWhileTheSaleIsOn()
	{
		TestGame.Start();
		CC_Interface.Current.SaleState = true;
		Menu();
		Commands.Click("Btn_Shop");
		Host.Run(0.3f);

		// With the sale on, Coin_4 shows 660, which is 550 plus 20%, next to the usual 550.
		Assert.Equal("660", TestGame.Text("Coin_4/Text"));
		Assert.Equal("550", TestGame.Text("Coin_4/Text_SaleOff"));
		Assert.Equal("+ 20%", TestGame.Text("Coin_4/BonusText"));
		Assert.Equal("Sale Off 20%", TestGame.Text("ShopPanel/Sale"));
		Commands.Click("ShopPanel/Close");
		Commands.Click("Btn_Junior");
		// The sale also reaches the special pack's price.
		Assert.Equal("252", TestGame.Text("IAPSpecialPopup/Price"));
	}

	// Job 14: the packs offered over the lose popup.

	[Fact]
	public void JuniorOfferFollowsTheFirstLossWithAnHourCountdown()
	{
		Fresh();
		TestGame.PlayLevel(5);
		Lose();
		TestGame.RunUntil(() => GameObject.Find("IAPSpecialPopup"), 3);
		string time = TestGame.Text("IAPSpecialPopup/Time");
		// The countdown opens just under one hour.
		Assert.StartsWith("00:59:5", time);
		Host.Run(1.5f);
		// After 1.5 seconds the text must differ, showing that the timer ticks.
		Assert.NotEqual(time, TestGame.Text("IAPSpecialPopup/Time"));
		// The "junior" pref records that the offer has been shown.
		Assert.Equal(1, PlayerPrefs.GetInt("junior"));

		// Closed once, it is not offered on the next loss.
		Commands.Click("IAPSpecialPopup/Close");
		Commands.Click("LosePopup/Close");
		TestGame.PlayLevel(5);
		Lose();
		Host.Run(3);
		// On the second loss only the lose popup is up.
		Assert.Null(GameObject.Find("IAPSpecialPopup"));
		Assert.Equal("LosePopup", UIServer.main.currentPage);
	}

	[Fact]
	public void BoughtPacksStayHiddenAndTheNextPackIsOffered()
	{
		Fresh();
		// FreeBooster2 marks the junior pack as bought, so the loss offers the senior pack
		// instead.
		PlayerPrefs.SetInt("FreeBooster2", 1);
		TestGame.PlayLevel(10);
		Lose();
		TestGame.RunUntil(() => GameObject.Find("IAPSeniorPopup"), 3);
		Assert.Null(GameObject.Find("IAPSpecialPopup"));

		Commands.Click("IAPSeniorPopup/Close");
		Commands.Click("LosePopup/Close");
		// The map buttons are read only once the menu has finished loading.
		TestGame.RunUntil(() => Commands.SceneName() == "Menu" && !FieldData.unable);
		Assert.Null(GameObject.Find("Btn_Junior"));
		Assert.NotNull(GameObject.Find("Btn_Senior"));
		// FreeBooster4 and FreeBooster5 mark the senior and master packs as bought before the shop
		// opens. The test expects both to be gone from the shop and from the map.
		PlayerPrefs.SetInt("FreeBooster4", 1);
		PlayerPrefs.SetInt("FreeBooster5", 1);
		Commands.Click("Btn_Shop");
		Assert.Null(GameObject.Find("Packs/Senior"));
		Assert.Null(GameObject.Find("Packs/Master"));
		Assert.Null(GameObject.Find("Btn_Senior"));
		Assert.Null(GameObject.Find("Btn_Master"));
	}

	[Fact]
	public void HardOfferAtLevel31SellsTheSupportPack()
	{
		Fresh();
		IAPSpecialOne.number = 2;
		TestGame.PlayLevel(5);
		DataAssistant.main.levelProfile.level = 31;    // the level the code offers it on, past world 1's files
		// The pack costs 350 (500 to 150). It adds three extra moves and one wizard, so one owned
		// wizard becomes two.
		FieldData.main.coin = 500;
		FieldData.main.AddBooster(new BoosterObj(ConstantObj.MagicWizard, 1));
		Lose();
		TestGame.RunUntil(() => GameObject.Find("IAPHardPopup"), 3);
		Assert.StartsWith("00:59:5", TestGame.Text("IAPHardPopup/Time"));
		Commands.Click("IAPHardPopup/OK");

		Assert.Equal(150, FieldData.main.coin);
		Assert.Equal(3, FieldData.main.getBooster(ConstantObj.ExtraMove));
		Assert.Equal(2, FieldData.main.getBooster(ConstantObj.MagicWizard));
		Assert.Contains("coin\":150", PlayerPrefs.GetString("GameData"));
		// FreeBooster3 records that the support pack has been bought.
		Assert.Equal(1, PlayerPrefs.GetInt("FreeBooster3"));
		Assert.Equal("LosePopup", UIServer.main.currentPage);
		// A reward popup opens over the lose popup, which stays the current page.
		Assert.NotNull(GameObject.Find("RewardHardPopup"));
		// Issue 13 slip 9: the wizard counter shows the new count.
		Assert.Equal("2", TestGame.Text("Wizard_4/Number/Text"));
	}

	[Fact]
	public void HardOfferWhoseHourRanOutComesBackWithAFreshHour()
	{
		Fresh();
		IAPSpecialOne.number = 2;
		TestGame.PlayLevel(5);
		DataAssistant.main.levelProfile.level = 31;
		PlayerPrefs.SetFloat("YTimeToAdd", 3590);    // an earlier showing left it 10 seconds
		PlayerPrefs.SetString("TimeSpent_Y", DateTime.Now.ToString());
		Lose();
		TestGame.RunUntil(() => GameObject.Find("IAPHardPopup"), 3);
		// The wait allows up to 10 seconds for the 10 seconds left to run out and close the popup.
		TestGame.RunUntil(() => !GameObject.Find("IAPHardPopup"), 10);    // it closes as the hour runs out
		Commands.Click("LosePopup/Retry");
		// A timeLeft of 90 marks level 5 freshly restarted.
		TestGame.RunUntil(() => SessionAssistant.main && SessionAssistant.main.isPlaying && SessionAssistant.main.timeLeft == 90);
		IAPSpecialOne.number = 2;    // a retry counts on to the junior offer
		DataAssistant.main.levelProfile.level = 31;
		Lose();
		TestGame.RunUntil(() => GameObject.Find("IAPHardPopup"), 3);
		// One frame lets the popup write its new time before the text is read.
		Host.Frame();
		Assert.StartsWith("00:59:5", TestGame.Text("IAPHardPopup/Time"));
		TestGame.NoExceptions();
	}

	/// <summary>Issue 13 slip 10: an offer shown a second time goes on counting down, where a dot groups thousands too.</summary>
	[Theory]
	[InlineData("Btn_Junior", "IAPSpecialPopup", "en-US")]
	[InlineData("Btn_Master", "IAPMasterPopup", "en-US")]
	[InlineData("Btn_Junior", "IAPSpecialPopup", "de-DE")]
	[InlineData("Btn_Master", "IAPMasterPopup", "de-DE")]
	public void OfferShownAgainGoesOnCountingDown(string button, string popup, string locale) => TestGame.InLocale(locale, () =>
	{
		TestGame.Start();
		Menu();
		Commands.Click(button);
		// The offer is shown for one second, then closed and reopened after another second. It
		// must still read just under an hour and keep ticking.
		Host.Run(1);
		Commands.Click(popup + "/Close");
		Host.Run(1);
		Commands.Click(button);
		string time = TestGame.Text(popup + "/Time");
		Assert.StartsWith("00:59:5", time);
		Host.Run(1.5f);
		Assert.NotEqual(time, TestGame.Text(popup + "/Time"));
	});

	/// <summary>An offer whose hour ran out while shown starts a fresh hour the next time.</summary>
	[Theory]
	[InlineData("Btn_Junior", "IAPSpecialPopup", "X")]
	[InlineData("Btn_Master", "IAPMasterPopup", "Z")]
	public void OfferWhoseHourRanOutShowsAFreshHourNextTime(string button, string popup, string keys)
	{
		TestGame.Start();
		Menu();
		// The keys argument is the prefix that each offer's timer uses in PlayerPrefs.
		PlayerPrefs.SetFloat(keys + "TimeToAdd", 3598);    // an earlier showing left it 2 seconds
		PlayerPrefs.SetString("TimeSpent_" + keys, DateTime.Now.ToString());
		Commands.Click(button);
		// Three seconds outlast the 2 left, so the time label is hidden.
		Host.Run(3);
		Assert.False(TestGame.Shown(popup + "/Time"));
		Commands.Click(popup + "/Close");
		Commands.Click(button);
		// Reopened, the offer starts a fresh hour.
		Assert.StartsWith("00:59:5", TestGame.Text(popup + "/Time"));
	}

	// Job 16: the daily pack bought by subscription.

	[Fact]
	public void DailyPackClaimGivesCoinsAMoveAndAnHourglass_ThenWaitsADayCountingTimeAwayOnce()
	{
		string data = TestGame.Start();
		Menu(200);
		FieldData.main.BuyRewardDaily();    // billing's answer to a paid subscription
		// On the day of purchase, 29 claim days remain.
		Assert.Equal("29 days left for daily reward", TestGame.Text("DailyPopup/Title"));
		Commands.Click("Claim");
		Host.Run(1.5f);

		// The claim adds 100 coins (200 to 300), one extra move and one hourglass.
		Assert.Equal(300, FieldData.main.coin);
		Assert.Equal(1, FieldData.main.getBooster(ConstantObj.ExtraMove));
		Assert.Equal(1, FieldData.main.getBooster(ConstantObj.Hourglass));
		Assert.Contains("coin\":300", PlayerPrefs.GetString("GameData"));
		Assert.Equal("1", TestGame.Text("RewardMulti/Booster1/Number"));
		Assert.Null(GameObject.Find("DailyPopup/Claim"));
		Assert.StartsWith("23:59:5", TestGame.Text("DailyPopup/Time"));
		Assert.Equal("no", PlayerPrefs.GetString("canSubGift"));

		// Issue 13 slip 4: an hour away counts once.
		TestGame.ReturnLater(data, TimeSpan.FromHours(1), "TimeSpent_RewardDaily", "Time_StartRewardDaily");
		Commands.Click("Btn_Subscription");
		// The wait was just under 24 hours; one hour away leaves just under 23.
		Assert.StartsWith("22:59:", TestGame.Text("DailyPopup/Time"));
		Assert.Null(GameObject.Find("DailyPopup/Claim"));

		TestGame.ReturnLater(data, TimeSpan.FromHours(24), "TimeSpent_RewardDaily", "Time_StartRewardDaily");
		Commands.Click("Btn_Subscription");
		Assert.NotNull(GameObject.Find("DailyPopup/Claim"));
		// A day away makes the claim available again and uses up one day of the subscription: 29
		// becomes 28.
		Assert.Equal("28 days left for daily reward", TestGame.Text("DailyPopup/Title"));
	}
}
