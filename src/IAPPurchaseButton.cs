/*
 * Purchase button whose product id is the integer after the first underscore in the object's name.
 * Awake labels the first child with the price string at that index and routes clicks to
 * CC_Interface.Current.PurchaseItem. The other public methods post reward notifications through
 * NotificationCenter for boosters, lives, daily rewards and booster bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable
public class IAPPurchaseButton : MonoBehaviour
{
    [HideInInspector]
    public int id;
	
    /// <summary>
    /// Indexed by id; entries 8 to 10 are empty labels.
    /// </summary>
    private string[] prizes = new string[] {"$0,99","$1,99","$2,99","$4,99","$9,99","$19,99","$49.99","$99,99","","","","$2,99","$1,99","$9,99"};

    public Button m_Button;

    // Use this for initialization
    public void Awake()
    {
        m_Button = GetComponent<Button>();
		

        String str = transform.name;
		

        String[] substr = str.Split('_');	
        // Example: the name "Buy_3" gives id 3, whose label is "$4,99". A name without an
        // underscore throws IndexOutOfRangeException, and non-numeric text after the underscore
        // makes int.Parse throw.
        id = int.Parse(substr[1]);
        // id must be below 14, the length of prizes.
        transform.GetChild(0).GetComponent<Text>().text = prizes[id];
        if (m_Button)
        {
            m_Button.onClick.AddListener(() => OnClick_BuyCoin());
        }
    }
	
    public void OnClick_BuyCoin()
    {
        CC_Interface.Current.PurchaseItem(id);
    }
	
    public void OnRewardBoosterByPurchase(int id)
    {
        Hashtable data = new Hashtable();
        // Only ids 7 and 11 fill the table: 7 gives amount 1 and 11 gives amount 3. Any other id
        // posts an empty table.
        if (id == 7)
        {
            data.Add("0", id);
            data.Add("1", 1);
        }
        if (id == 11)
        {
            data.Add("0", id);
            data.Add("1", 3);
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "RewardBooster", data);
    }
	
    public void OnRewardLiveByPurchase()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "RewardFreeLives");
    }
    public void OnRewardDaily()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "RewardFreeDaily");
    }
    
    public void OnRewardMultiBoosterByPurchase(int type)
    {
        Hashtable data = new Hashtable();
        List<BoosterObj> listObj = new List<BoosterObj>();
        switch (type)
        {
            // Types 1 and 2 share the same bundle. Type 5 also adds key "6". Any other type posts
            // an empty list.
            case 1:
            case 2:
                listObj.Add(new BoosterObj(ConstantObj.MagicWizard, 1));
                listObj.Add(new BoosterObj(ConstantObj.MagicWand, 1));
                listObj.Add(new BoosterObj(ConstantObj.FreeMove, 1));
                listObj.Add(new BoosterObj(ConstantObj.MagicBroom, 1));
                break;
            case 4:
                listObj.Add(new BoosterObj(ConstantObj.MagicWizard, 2));
                listObj.Add(new BoosterObj(ConstantObj.MagicCombo, 6));
                listObj.Add(new BoosterObj(ConstantObj.ExtraMove, 2));
                break;
            case 5:
                listObj.Add(new BoosterObj(ConstantObj.MagicWizard, 3));
                listObj.Add(new BoosterObj(ConstantObj.MagicBat, 3));
                listObj.Add(new BoosterObj(ConstantObj.MagicWand, 1));
                data.Add("6", 2);
                break;
            default:
                break;
        }
        // Keys "5" and "4" are added for every type.
        data.Add("5", listObj);
        data.Add("4", type);
        NotificationCenter.DefaultCenter.PostNotification(this, "RewardMultiBooster", data);
    }
}
