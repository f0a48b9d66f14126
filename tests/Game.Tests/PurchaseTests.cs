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
}
