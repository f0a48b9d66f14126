/*
 * Rewarded-video button that grants extra moves. Start refreshes the lose classification, and each
 * enable increments Limit_Flag and clears Number_Flag. A completed video adds ClassifyAssistant's
 * LOSE_MOVE moves and shows the reward. A skip or failure closes through Close_OnClickExtra.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable
public class RewardMoveAdsButton : UnityAdsButton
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
        Debug.Log("Number_Flag");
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
        // The count comes from ClassifyAssistant, which Start refreshes through
        // UpdateloseClassify.
        int numberMoveExtra = ClassifyAssistant.main.LOSE_MOVE;
        string name = "" + numberMoveExtra;
        SessionAssistant.main.AddExtraMovesAds(numberMoveExtra);
        // Index 0 marks a moves reward; the time button passes 1.
        showReward.SetActiveALittleBitExtra(0, name);
        Debug.Log("Show reward1");
        
    }

}
