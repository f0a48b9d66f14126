/*
 * Rewarded-video button that grants extra time. It matches the moves button but takes LOSE_TIME
 * from ClassifyAssistant, adds it through AddExtraTimesAds and shows the reward at index 1. Each
 * enable increments Limit_Flag and clears Number_Flag, and a skip or failure closes through
 * Close_OnClickExtra.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable
public class RewardTimeAdsButton : UnityAdsButton
{
    public ShowReward showReward;

    override public void Start()
    {
        base.Start();
        text = "Video completed. \n You will be rewarded 3 moves!";
        ClassifyAssistant.main.UpdateloseClassify();
    }
	
    void OnEnable()
    {
        FieldData.Limit_Flag++;
        FieldData.Number_Flag = 0;
    }
    void Update()
    {
        UpdateUnityAds();
    }

    public override void ShowVideoEffect()
    {
        ShowUIReward();
    }

    public override void ShowVideoSkip()
    {
        UIServer.main.Close_OnClickExtra();
    }

    public override void ShowVideoFailed()
    {
        UIServer.main.Close_OnClickExtra();
    }

    private void ShowUIReward()
    {
        // The count comes from ClassifyAssistant, which Start refreshes.
        int numberTimeExtra = ClassifyAssistant.main.LOSE_TIME;
        string name = "" + numberTimeExtra;
        SessionAssistant.main.AddExtraTimesAds(numberTimeExtra);
        showReward.SetActiveALittleBitExtra(1, name);
    }
}
