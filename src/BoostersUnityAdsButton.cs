/*
 * Rewarded-video button that grants one booster when the ad completes and shows a notice when it
 * is skipped or fails, using the callbacks declared by UnityAdsButton. Update polls UpdateUnityAds
 * every frame. The chosen booster index, rewardBooster, keys two parallel dictionaries: one names
 * the notification to post and the other gives the booster type added to FieldData.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using UnityEngine.UI;

public class BoostersUnityAdsButton : UnityAdsButton {
    public ShowReward showReward;

    private int rewardBooster;

    /// <summary>
    /// Both dictionaries use the same keys (7, 0, 10), so any value used as rewardBooster must be
    /// present in each of them or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> messages = new Dictionary<int, string> {
		{7, "updateBook"},
		{0, "updateCombo"},
		{10, "updateBat"}
    };

    private Dictionary<int, int> boosters = new Dictionary<int, int> {
		{7, ConstantObj.MagicBook},
		{0, ConstantObj.MagicCombo},
		{10, ConstantObj.MagicBat}
    };

    public BoostersUnityAdsButton() : base() {
        // -1 means no booster is chosen, and ShowUIReward then grants nothing.
        this.rewardBooster = -1;
    }

    override public void Start() {
        base.Start();
    }

    void Update() {
        UpdateUnityAds();
    }

    /// <summary>
    /// Hides the current page and clears both FieldData flags before granting the reward.
    /// </summary>
    public override void ShowVideoEffect() {
        UIServer.main.HideCurrent();
        FieldData.Level_Flag = 0;
        FieldData.Number_Flag = 0;
        ShowUIReward();
    }

    public override void ShowVideoSkip() {

        Hashtable data = new Hashtable();
        data.Add("1", "Video Ads");
        data.Add("2", "Video has been skipped!");
        data.Add("3", false);
        // Unlike ShowVideoFailed, a skip also hides the current page before the notice appears.
        UIServer.main.HideCurrent();
        UIServer.main.ShowNotify(data);
    }

    public override void ShowVideoFailed() {

        Hashtable data = new Hashtable();
        data.Add("1", "Video Ads");
        data.Add("2", "Watching video failed!");
        data.Add("3", false);
        UIServer.main.ShowNotify(data);
    }

    private void ShowUIReward() {

        Debug.Log("Show reward1");
        string name;
        // With the -1 value, no notification, booster or reward display happens.
        if (rewardBooster != -1) {
            name = "" + 1;
            Hashtable data = new Hashtable();
            data.Add("1", 1);
            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, messages[rewardBooster], data));
            FieldData.main.AddBooster(new BoosterObj(boosters[rewardBooster], 1));
            showReward.SetActiveALittleBit(rewardBooster, name);
        }
    }
}
