/*
 * Shop panel: each enable hides the restore button, sets FieldData.unable and calls
 * SpendVirtualCurrency("ShopPanel"); the pane methods switch on a tab toggle, and Close_Shop hides
 * the current page and refreshes the wheel and item storage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelUtil : MonoBehaviour {
	public GameObject coinTog;
	public GameObject boosterTog;
	public GameObject removeadsTog;
	public GameObject restorePurchase;
	void OnEnable(){
		restorePurchase.SetActive (false);
		FieldData.unable = true;
		CC_Interface.Current.SpendVirtualCurrency ("ShopPanel");

	}
	void Start () {

	}
	public void OnClick_More()
	{
		CC_Interface.Current.SpendVirtualCurrency ("MoreDeal");
	}
	public void OnClickRestorePurchase()
	{
		CC_Interface.Current.RestorePurchase();
	}
	public void OnCoinPane()
	{
		coinTog.GetComponent<Toggle> ().isOn = true;
	}

	public void OnBoosterPane()
	{
		boosterTog.GetComponent<Toggle> ().isOn = true;
	}

	public void OnRemoveAds() {
		removeadsTog.GetComponent<Toggle> ().isOn = true;
	}

	public void Close_Shop()
	{
        UIServer.main.HideCurrent();
		// GameObject.Find returns only active objects, so a hidden wheel or storage popup is not
		// refreshed.
		GameObject LuckyWheel = GameObject.Find ("LuckyWheel");
		if (LuckyWheel)
			LuckyWheel.GetComponent<LuckyWheelUtils> ().Initialize ();
		GameObject ItemStoragePopup = GameObject.Find("ItemStoragePopup");
		if (ItemStoragePopup)
			ItemStoragePopup.GetComponent<StorageItem>().UpdateItemStorages();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
