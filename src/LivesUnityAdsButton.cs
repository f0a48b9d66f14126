/*
 * Rewarded-video button for lives, visible only while PlayerPrefs "canFreeLive" is "yes" at enable
 * time. A completed video ends the free-live period, raises the life count, and hides the button
 * and the current page. A skip or failure shows a notice.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LivesUnityAdsButton : UnityAdsButton
{
    private void OnEnable()
    {
        Debug.Log("OnEnable Live");
        // Calling SetActive(false) from OnEnable disables the object again as soon as it is
        // enabled.
        if(PlayerPrefs.GetString("canFreeLive") == "yes")
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
    
    public override void Start()
    {
        base.Start();
        text = "Video completed. \n You will be rewarded 5 lives!";
    }

    void Update()
    {
        UpdateUnityAds();
    }

    public override void ShowVideoEffect()
    {
        FindObjectOfType<FreeLiveUtils>().DeactiveFreeLive();
        // One more life, capped at 5. Example: 3 gives 4, and 5 gives min(6, 5) = 5.
        int liverReward = Mathf.Min(LivesUtil.LifeCounter + 1, 5);//description: live
        FieldData.main.UpdateLive(liverReward);
        gameObject.SetActive(false);//description: live
        UIServer.main.HideCurrent();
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
}
