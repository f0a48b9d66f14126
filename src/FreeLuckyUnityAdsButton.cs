/*
 * Rewarded-video button that earns a lucky-wheel spin. On completion it disables itself, greys its
 * label, starts the first LuckyWheel it finds and resets FreeCoinLuckyUtils. A skip or failure
 * shows a notice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FreeLuckyUnityAdsButton : UnityAdsButton
{
	private Text Text;

	public override void Start ()
	{
		base.Start ();
		text = "Video completed. \n You will be rewarded 1 lucky wheel!";
	}

	void Update ()
	{
		UpdateUnityAds ();
	}

	public override void ShowVideoEffect ()
	{
		// m_Button comes from UnityAdsButton.
		m_Button.interactable = false;
		m_Button.GetComponentInChildren<Text> ().color = Color.gray;
		FindObjectOfType<LuckyWheel> ().Play_LuckyWheel ();
		FreeCoinLuckyUtils.main.Reset ();
	}


	public override void ShowVideoSkip ()
	{
		Hashtable data = new Hashtable ();
		data.Add ("1", "Video Ads");
		data.Add ("2", "Video has been skipped!");
		data.Add ("3", false);
		UIServer.main.ShowNotify (data);
	}

	public override void ShowVideoFailed ()
	{
		Hashtable data = new Hashtable ();
		data.Add ("1", "Video Ads");
		data.Add ("2", "Watching video failed!");
		data.Add ("3", false);
		UIServer.main.ShowNotify (data);
	}
}
