/*
 * Runs the shop: it loads item definitions from the ShopData resource, fills the booster and
 * coin-pack panels with counts, prices and bonuses, and handles buying items with coins.
 * StartCoroutine runs LoadShopData synchronously up to its yield, so items are parsed during
 * Awake, before Initialize fills the panels 0.2 seconds after Start. A purchase checks FieldData's
 * coins, adds boosters, deducts the price, posts notifications so other UI refreshes, shows the
 * purchase popup and saves. The messages table maps a booster type to the notification name its
 * counter listens for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using OnePF;
using System;

public class UIControl : MonoBehaviour 
{
	/// <summary>
	/// Kept in ShopData order; Initialize shows items[i] on shopObjects[i].
	/// </summary>
	private List<ShopItem> items = new List<ShopItem> ();
	/// <summary>
	/// Keyed by item id; OnClick_BuyItem looks items up by the clicked object's name, so those
	/// names must match ids.
	/// </summary>
	private Dictionary<string, ShopItem> itemDictionary = new Dictionary<string, ShopItem>();
	public Sprite[] sprites;
    public GameObject[] shopObjects;
    public GameObject[] shopObjects1;
    public GameObject[] coinObjects;
    public GameObject[] coinObjects1;
    public ShowPurchase showPurchase;
	public GameObject coinPanel;
	public GameObject boosterPanel;
    public GameObject saleLabel;
	private RectTransform coinRect;
	private RectTransform boosterRect;
    /// <summary>
    /// numeral pairs by index with coinObjects and numeral1 with coinObjects1, so each must be at
    /// least as long as its object array.
    /// </summary>
    int[] numeral = { 325, 300, 100, 325, 550, 1200, 2500, 6600, 14200 };
    string[] prizes = { "$2,99", "$9,99", "$0,99", "$2,99", "$4,99", "$9,99", "$19,99", "$49,99", "$99,99" };
    int[] numeral1 = { 100, 550, 550, 1200, 1200};
    string[] prizes1 = { "$0,99", "$4,99", "$4,99", "$9,99", "$9,99" };

	//MessageDatabase part
	private readonly Dictionary<int,string> messages = new Dictionary<int,string>{
        {ConstantObj.MagicWand,"updateWand"},
        {ConstantObj.MagicBroom,"updateBroom"},
        {ConstantObj.FreeMove,"updateFreeMove"},
        {ConstantObj.MagicWizard,"updateWizard"},
        {ConstantObj.MagicBook,"updateBook"},
        {ConstantObj.MagicCombo,"updateCombo"},
        {ConstantObj.MagicBat,"updateBat"},
    };

    Dictionary<string, GameObject> shopObjectDictionary = new Dictionary<string, GameObject>();

	// Use this for initialization
	void Awake () 
    {
        LoadItemData();
	}
	
	void Start()
	{

        StartCoroutine(Initialize());
	}

	// Update is called once per frame
	void Update () 
    {

	}

	public void siblingCoinPanel()
	{
	}

	public void siblingBoosterPanel()
	{
	}
  
    public void OnClick_BuySpecial()
    {
        // Costs 350 coins; with fewer, the coin shop opens and nothing is bought.
        if (FieldData.main.coin < 350)
        {
            UIServer.main.ShowCoinShopPopup();
        }
        else
        {
            CC_Interface.Current.SpendVirtualCurrency("supportpack");
            FieldData.main.AddBooster(new BoosterObj(ConstantObj.ExtraMove, 3));
            FieldData.main.AddBooster(new BoosterObj(ConstantObj.MagicWizard, 1));
            Hashtable hash = new Hashtable();
            // Read after AddBooster, so the hash carries the new wizard total under key "1".
            hash.Add("1", FieldData.main.getBooster(ConstantObj.MagicWizard));
            FieldData.main.coin -= 350;
            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));
            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "updateWizard", hash));
            NotificationCenter.DefaultCenter.PostNotification(this, "ShowRewardD");
            PlayerPrefs.SetInt("FreeBooster3", 1);
            FieldData.main.SaveGameData();


            // In the Game scene only the hard popup closes; elsewhere all popups close and
            // HideObjectHard is posted.
            if (LoadingScene.CURRENT_SCENE == "Game")
            {
                UIServer.main.HideHardPopup();
            }
            else
            {
                UIServer.main.HideAll();
                NotificationCenter.DefaultCenter.PostNotification(this, "HideObjectHard", null);
            }
        }
    }

    public void OnClick_BuyBlast()
    {
        // Costs 125 coins; on success it posts RecoverTimerBlast, saves, closes popups and resets
        // the session's blast timer.
        if (FieldData.main.coin < 125)
        {
            UIServer.main.ShowCoinShopPopup();
        }
        else
        {

            FieldData.main.coin -= 125;
            NotificationCenter.DefaultCenter.PostNotification(this, "RecoverTimerBlast", null);
            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));
            FieldData.main.SaveGameData();
            UIServer.main.HideAll();
            SessionAssistant.main.ResetBlastTimer();
        }
    }

    public void OnClick_BuyItem(GameObject go)
    {
        string id = go.name;
        // The indexer throws if the clicked object's name is not a shop id.
        ShopItem item = itemDictionary[id];

        int prize = item.prize;

        // A balance equal to the prize is enough; only a prize above the balance opens the coin
        // shop and returns.
        if (prize > FieldData.main.coin)
        {
            UIServer.main.ShowCoinShopPopup();
            return;
        }
        else
        {
			CC_Interface.Current.SpendVirtualCurrency(item.id);
            int type = item.type;
            BoosterObj obj = new BoosterObj(type, item.number);
            FieldData.main.AddBooster(obj);

            // Reads the total after AddBooster; Find returns null when no booster has this id, so
            // this depends on AddBooster having stored one.
            int number = FieldData.main.boosters.Find(delegate(BoosterObj b)
            {

                return b.id == type;
            }).number;

			FieldData.main.coin -= prize;

            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));


			// Types in messages post their counter's notification with the new total under key
			// "1"; book, combo and bat also set an "N" plus type PlayerPrefs flag to 1.
			if (messages.ContainsKey (type)) {


                if (type == ConstantObj.MagicBook || type == ConstantObj.MagicCombo || type == ConstantObj.MagicBat)
                {
                    PlayerPrefs.SetInt("N" + type.ToString(), 1);
                }

				Hashtable hash = new Hashtable ();
				hash.Add ("1", number);
				NotificationCenter.DefaultCenter.PostNotification (new Notification (this, messages [type], hash));
			} else if (type == ConstantObj.ExtraMove) {

                // Extra moves and extra time are applied to the running session only in the Game
                // scene.
                if (LoadingScene.CURRENT_SCENE == "Game")
                {
                    SessionAssistant.main.AddExtraMoves(new BoosterObj(ConstantObj.ExtraMove, item.number));
                }
			} else if (type == ConstantObj.Hourglass) {


                if (LoadingScene.CURRENT_SCENE == "Game")
                {
                    SessionAssistant.main.AddExtraTime(new BoosterObj(ConstantObj.Hourglass, item.number));
                }
			} else if (type == ConstantObj.Live) {

                // Lives always pass 5 to UpdateLive, whatever item.number is.
                int live = 5;

                FieldData.main.UpdateLive(live);
			} else if(type == ConstantObj.Gift)
            {
                NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "BuyDailyGift", null));
            }
           

           
        }

        // Reached only after a successful purchase; in the Game scene while UIGamePlay.IsNotPlay
        // is false, boosters are re-enabled and popups closed.
        if (LoadingScene.CURRENT_SCENE == "Game") 
        {
	        if(!UIGamePlay.IsNotPlay)
	        {
		        GamePlayUI.main.EnableBooster ();

		        UIServer.main.HideAll ();
	        }
        }

        // Every successful purchase plays the sound, shows the popup with the item's type and
        // count, then saves.
        AudioAssistant.Shot("purchase");
        showPurchase.SetActive(true);
        showPurchase.SetSprite(item.type.ToString(), item.number,item.type);
        FieldData.main.SaveGameData();
        
    }

    private void LoadItemData()
    {
        string dataPath = string.Empty;
        	if (Application.platform == RuntimePlatform.Android)
        	{
        		dataPath = Application.persistentDataPath + "/Resources/Data";
        		
        	}
        	else
        	{
        		dataPath = Application.dataPath + "/Resources/Data";
        	}
        	DirectoryInfo directoryInfo = new DirectoryInfo(dataPath);
        	// Started by name; the coroutine runs at once up to its first yield, so the data is in
        	// place when Awake returns.
        	StartCoroutine("LoadShopData", dataPath);

    }

	IEnumerator LoadShopData(string path)
	{

		// Resources.Load returns null if the ShopData asset is absent, and reading text then
		// throws.
		TextAsset textAsset = Resources.Load<TextAsset> ("Data/ShopData");
		var jsonString = textAsset.text;
		
		JSON js = new JSON ();
		js.serialized = jsonString;


		// Each element of the JSON "items" array becomes one ShopItem.
		ShopItem[] list = ShopItem.Array (js.ToArray<JSON> ("items"));
		
		items = new List<ShopItem> (list);
		for (int i = 0; i < list.Length; i++) {
			// A duplicate id makes Add throw, leaving the dictionary partly filled while items
			// already holds the whole list.
			itemDictionary.Add (list [i].id, list [i]);
		}

        yield return null;
	}


    IEnumerator Initialize()
    {
        yield return new WaitForSeconds(0.2f);

        for (int index = 0; index < shopObjects.Length; index++)
        {
            // Index mapping: shopObjects order must match ShopData order, and items needs at least
            // as many entries.
            int i = index;
            shopObjects[i].transform.Find("Text").GetComponentInChildren<UnityEngine.UI.Text>().text = items[i].number.ToString();
            GameObject go =shopObjects[i].transform.Find("Shop_Btn").gameObject;
            go.GetComponentInChildren<UnityEngine.UI.Text>().text = items[i].prize.ToString();
            if (items[i].bonus == 0)
            {
                shopObjects[i].transform.Find("Bonus").gameObject.SetActive(false);
            }
            else
            {
                shopObjects[i].transform.Find("Bonus").gameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = items[i].bonus.ToString()+ "%\n EXTRA";
            }
        }

        for (int index = 0; index < shopObjects1.Length; index++)
        {
            int i = index;
            string id =shopObjects1[i].name;
            // Matched by object name; Find returns null when no id matches, and the next line then
            // throws.
            ShopItem item = items.Find(t => t.id == id);
            shopObjects1[i].transform.Find("Text").GetComponentInChildren<UnityEngine.UI.Text>().text = item.number.ToString();
            GameObject go = shopObjects1[i].transform.Find("Shop_Btn").gameObject;
            go.GetComponentInChildren<UnityEngine.UI.Text>().text = item.prize.ToString();
            if (item.bonus == 0)
            {
                shopObjects1[i].transform.Find("Bonus").gameObject.SetActive(false);
            }
            else
            {
                shopObjects1[i].transform.Find("Bonus").gameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = item.bonus.ToString() + "%\n EXTRA";
            }
        }

        int saleOff = (int)CC_Interface.Current.propo_sale;
        bool enableSaleOff = CC_Interface.Current.SaleState;

        for (int index = 0; index < coinObjects.Length; index++)
        {
            int i = index;

            if (!enableSaleOff)
            {
                coinObjects[i].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = numeral[i].ToString("N0");
                // Without a sale the base amount shows and every sale element is hidden; with a
                // sale, Bonus keeps its scene state.
                coinObjects[i].transform.Find("Text_SaleOff").gameObject.SetActive(false);
                coinObjects[i].transform.Find("Bonus").gameObject.SetActive(false);
                coinObjects[i].transform.Find("BonusText").gameObject.SetActive(false);
            }
            else
            {
                // Integer math: 550 coins at 20% shows 550*120/100 = 660, with 550 in
                // Text_SaleOff; 325 at 15% gives 37375/100 = 373, rounding down.
                coinObjects[i].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = (numeral[i] * (100 + saleOff) / 100).ToString("N0");
                coinObjects[i].transform.Find("Text_SaleOff").GetComponent<UnityEngine.UI.Text>().text = numeral[i].ToString("N0");
                coinObjects[i].transform.Find("BonusText").GetComponent<UnityEngine.UI.Text>().text = "+ " + saleOff.ToString() + "%";
            }
        }

        for (int index = 0; index < coinObjects1.Length; index++)
        {
            int i = index;

            if (!enableSaleOff)
            {
                coinObjects1[i].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = numeral1[i].ToString("N0");
                coinObjects1[i].transform.Find("Text_SaleOff").gameObject.SetActive(false);
                coinObjects1[i].transform.Find("Bonus").gameObject.SetActive(false);
                coinObjects1[i].transform.Find("BonusText").gameObject.SetActive(false);
            }
            else
            {
                coinObjects1[i].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = (numeral1[i] * (100 + saleOff) / 100).ToString("N0");
                coinObjects1[i].transform.Find("Text_SaleOff").GetComponent<UnityEngine.UI.Text>().text = numeral1[i].ToString("N0");
                coinObjects1[i].transform.Find("BonusText").GetComponent<UnityEngine.UI.Text>().text = "+ " + saleOff.ToString() + "%";
            }
        }


        // saleLabel is optional; when assigned it is shown only during a sale, with the
        // percentage.
        if (saleLabel)
        {
            if(enableSaleOff)
            {
                saleLabel.SetActive(true);
                saleLabel.GetComponentInChildren<UnityEngine.UI.Text>().text = "Sale Off " + saleOff.ToString() + "%";
            }
            else
            {
                saleLabel.SetActive(false);
            }
        }

    }

}
