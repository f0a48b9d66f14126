using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests
{
	[Fact]
	public void RemoveAdsPurchaseAsksBillingWhichAnswersUnpaid()
	{
		TestGame.Start();
		// The shop's remove-ads row, as the scene holds it: a button named "<name>_<product id>".
		GameObject row = new GameObject("RemoveAdsRow");
		GameObject button = new GameObject("RemoveAds_3");
		button.transform.SetParent(row.transform, false);
		button.AddComponent<Button>();
		button.AddComponent<RemoveAdsPurchaseButton>();
		Host.Frame();

		Commands.Click("RemoveAds_3");

		Assert.Equal(new[] { 3 }, CC_Interface.Current.purchaseRequests);
		Assert.Empty(CC_Interface.Current.paidPurchases);
		Assert.Equal("no", PlayerPrefs.GetString("blockRemoveAds", "no"));
		Assert.Equal("no", PlayerPrefs.GetString("canRemoveAds", "no"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("MAX", 0));
		Assert.True(row.activeSelf);
	}

	[Fact]
	public void CoinPackAndSubscriptionAskBillingForTheirProductAndGrantNothing()
	{
		TestGame.Start();
		ShopTests.Menu(200);
		Commands.Click("Btn_Shop");
		Assert.Null(GameObject.Find("ShopPanel/Restore"));    // the shop hides restore whenever it opens
		Commands.Click("Coin_0/IAP_2");
		Commands.Click("ShopPanel/Close");
		Commands.Click("Btn_Subscription");
		Commands.Click("SubScriptionPopup/IAP_12");

		Assert.Equal(new[] { 2, 12 }, CC_Interface.Current.purchaseRequests);
		Assert.Empty(CC_Interface.Current.paidPurchases);
		Assert.Equal(200, FieldData.main.coin);
		Assert.Equal("no", PlayerPrefs.GetString("canRewardDaily", "no"));
		Assert.Equal("SubScriptionPopup", UIServer.main.currentPage);
		Assert.Null(GameObject.Find("PurchasePopup"));
	}

	[Fact]
	public void RemoveAdsPaidForGoodHidesItsOffer()
	{
		TestGame.Start();
		ShopTests.Menu();
		Commands.Click("Btn_Shop");
		CC_Interface.Current.MarkPaidForTest(10);
		Commands.Click("RemoveAds_10");
		Assert.Equal(new[] { 10 }, CC_Interface.Current.paidPurchases);

		RemoveAds.main.BuyRemoveAdsSuccess(3);    // billing's answer to the paid product
		Assert.Equal("yes", PlayerPrefs.GetString("blockRemoveAds"));
		Assert.Null(GameObject.Find("RemoveAdsPane"));
		Assert.NotNull(GameObject.Find("ShopPanel/Close"));
	}
}
