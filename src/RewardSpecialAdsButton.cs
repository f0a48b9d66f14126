using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Rewarded-video button for a reward shown by ShowReward. A completed video shows it; a skip hides
/// it and shows the win without the reward. A failure does nothing.
/// </summary>
public class RewardSpecialAdsButton : UnityAdsButton
{
	public ShowReward showreward;

	override public void Start ()
	{
		base.Start ();
		text = "Video completed. \n You will be rewarded 10 seconds!";		
	}

	void Update ()
	{
		UpdateUnityAds ();
	}

	public override void ShowVideoEffect ()
	{
		ShowUIReward ();
	}

	public override void ShowVideoSkip ()
	{
		showreward.SetActive (false);
		SessionAssistant.main.ShowWinWithoutReward ();


	}

	public override void ShowVideoFailed ()
	{

	}

	private void ShowUIReward ()
	{
		showreward.SetActiveALittleBit ();
	}

}
