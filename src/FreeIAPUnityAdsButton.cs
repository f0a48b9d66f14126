/*
 * Rewarded-video button for free coins. Each frame, Update checks
 * FreeCoinIAPUtils.main.canFreeIAP. When it is "yes", the button shows the free label and warning
 * and is enabled. Otherwise the button shows a cooldown timer built from TimeLeft and is disabled.
 * A completed video ends the free period, adds coins, posts ChangeCoinValue so coin displays
 * refresh, and shows the notice text. A skipped or failed video only shows a notice.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FreeIAPUnityAdsButton : UnityAdsButton
{
    /// <summary>
    /// Coins added per completed video; a value set in the Inspector replaces this default.
    /// </summary>
    public int COIN_FREE_IAP = 20;
    public GameObject timeObject;
    public GameObject freeObject;
    public GameObject warningObject;
    private int min;
    private int sec;
    private int hour;

    private Button m_buttonFreeIAP;
    private Text timeText;

    public override void Start()
    {
        base.Start();
        text = "Video completed. \n You will be rewarded 20 coins free!";
        // Reads the Text on timeObject itself, not on its children.
        timeText = timeObject.GetComponent<Text>();
        // The Button must be on this same object; Start runs before the first Update that uses it.
        m_buttonFreeIAP = GetComponent<Button>();
    }

    void Update()
    {
        UpdateUnityAds();
        // The exact string "yes" means available; any other value shows the cooldown.
        if (FreeCoinIAPUtils.main.canFreeIAP == "yes")
        {
            timeObject.SetActive(false);
            freeObject.SetActive(true);
            warningObject.SetActive(true);
            m_buttonFreeIAP.interactable = true;
        }
        else
        {
            timeObject.SetActive(true);
            freeObject.SetActive(false);
            m_buttonFreeIAP.interactable = false;
            warningObject.SetActive(false);
            timeText.text = ToTimerFormat(FreeCoinIAPUtils.main.TimeLeft);
        }
    }


    public override void ShowVideoEffect()
    {
        // Ending the free period first makes the next Update switch the button to the cooldown
        // state.
        FreeCoinIAPUtils.main.DeactiveFreeIAP();
        FieldData.main.AddCoin(COIN_FREE_IAP);
        NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));
        Hashtable data = new Hashtable();
        data.Add("1", "Video Ads");
        data.Add("2", text);
        data.Add("3", false);
        UIServer.main.ShowNotify(data);
    }


    public override void ShowVideoSkip()
    {
        Hashtable data = new Hashtable();
        data.Add("1", "Video Ads");
        data.Add("2", "Video has been skipped!");
        data.Add("3", false);
        UIServer.main.ShowNotify(data);
    }

    public override void ShowVideoFailed()
    {
        Hashtable data = new Hashtable();
        data.Add("1", "Video Ads");
        data.Add("2", "Watching video failed!");
        data.Add("3", false);
        UIServer.main.ShowNotify(data);
    }

    /// <summary>
    /// Same format as the daily timer. Example: 59.5 gives "00:00:59".
    /// </summary>
    private string ToTimerFormat(float t)
    {
        int seconds = (int)(t);
		
        string formattedTime = string.Empty;
		
        hour = Mathf.FloorToInt(seconds / 3600);
        min = Mathf.FloorToInt((seconds % 3600) / 60);
        sec = Mathf.FloorToInt((seconds % 3600) % 60);
		
        formattedTime += hour.ToString();
        if (formattedTime.Length < 2)
            formattedTime = "0" + formattedTime;
		
        formattedTime += ":";
		
        if (min.ToString().Length < 2)
            formattedTime += "0";
		
        formattedTime += min.ToString();
		
        formattedTime += ":";
		
        if (sec.ToString().Length < 2)
            formattedTime += "0";
		
        formattedTime += sec.ToString();
		
        return formattedTime;
    }
}
