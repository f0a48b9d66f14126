/*
 * Checks that the coin pack, remove-ads and subscription buttons only send billing requests for
 * products 2, 10 and 12, and grant no coins, ad or daily-reward flags, and show no purchase popup.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	[Fact]
	public void CoinPackRemoveAdsAndSubscriptionAskBillingForTheirProductAndGrantNothing()
	{
		TestGame.Start();
		TestGame.Menu();
		FieldData.main.coin = 200;
		Commands.Click("Btn_Shop");
		Assert.Null(GameObject.Find("ShopPanel/Restore"));    // the shop hides restore whenever it opens
		Commands.Click("Coin_0/IAP_2");
		Commands.Click("RemoveAds_10");
		Commands.Click("ShopPanel/Close");
		Commands.Click("Btn_Subscription");
		Commands.Click("SubScriptionPopup/IAP_12");

		// The requests must match the three clicks in click order.
		Assert.Equal(new[] { 2, 10, 12 }, CC_Interface.Current.purchaseRequests);
		Assert.Equal(200, FieldData.main.coin);
		Assert.Equal("no", PlayerPrefs.GetString("blockRemoveAds", "no"));
		Assert.Equal("no", PlayerPrefs.GetString("canRemoveAds", "no"));
		Assert.Equal("no", PlayerPrefs.GetString("canRewardDaily", "no"));
		Assert.Equal("SubScriptionPopup", UIServer.main.currentPage);
		Assert.Null(GameObject.Find("PurchasePopup"));
	}
}
