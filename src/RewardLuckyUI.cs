/*
 * Shows the flying-coin feedback on the lucky-wheel reward screen and credits won coins. The
 * amount comes from the "SetMoney" notification, whose key "1" LuckyWheel fills with the landed
 * prize. Collecting adds it to FieldData, posts "ChangeCoinValue" and hides all UI. OnLostCoin
 * plays the same animation with the spin price as a minus amount, without changing the coin total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class RewardLuckyUI : MonoBehaviour
{   
    public GameObject coin_object;
    /// <summary>
    /// Stays 20 until a SetMoney notification arrives.
    /// </summary>
    int coin_reward = 20;
    void Awake ()
    {        
        NotificationCenter.DefaultCenter.AddObserver (this, "SetMoney");  
        // Kept hidden until a gain or loss is shown.
        coin_object.SetActive (false);       
    }

    public void SetMoney (Notification receivedData)
    {
        coin_reward = (int)receivedData.data ["1"];
    }

    public void OnClick_Get ()
    {        
        OnGetCoin ();
        AudioAssistant.main.PlayMusic ();
        UIServer.main.HideAll ();         
    }

    public void OnGetCoin ()
    {
        coin_object.SetActive (true);         
        coin_object.GetComponentInChildren<Text> ().text = "+" + coin_reward.ToString ();
        coin_object.GetComponent<Animation> ().Play ("Fly_Coin");                                                                                               
        AudioAssistant.Shot ("purchase");
        FieldData.main.AddCoin (coin_reward);
        NotificationCenter.DefaultCenter.PostNotification (new Notification (this, "ChangeCoinValue", null));
    }

    public void OnLostCoin ()
    {
        coin_object.SetActive (true);         
        // Only the label changes; LuckyWheel has already deducted and saved the price.
        coin_object.GetComponentInChildren<Text> ().text = "-" + CC_Interface.Current.LuckyWheel_CoinAmount.ToString ();
        coin_object.GetComponent<Animation> ().Play ("Fly_Coin");                                                                                               
        AudioAssistant.Shot ("purchase"); 
        NotificationCenter.DefaultCenter.PostNotification (new Notification (this, "ChangeCoinValue", null));
    }

    void Finish_GetCoin ()
    {
        coin_object.SetActive (false);
    }
    public void ShotCoinSound ()
    {
        StartCoroutine ("OnCoinSound");
    }

    IEnumerator OnCoinSound ()
    {
          // Plays the pickup sound two seconds after the call.
          yield return new WaitForSeconds (2f);
                                                                   
            AudioAssistant.Shot ("coinPickup");        
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
