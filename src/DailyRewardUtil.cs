/*
 * Drives the daily-reward panel from SupportDailyPack state. Each time the panel is enabled, it
 * resets the pack's timer, shows how many days are left and either shows the claim button or shows
 * the countdown. Claiming gives 100 money through a SetMoney notification and one ExtraMove and
 * one Hourglass booster, marks the day claimed and switches to the countdown. Update then rewrites
 * the timer text every frame while it is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using OnePF;


public class DailyRewardUtil : MonoBehaviour
{
	public GameObject playObject;
	public GameObject hideObject;
	public GameObject timeObject;
	public Text tittleText;
	public Text totalText1;
	public Text totalText2;
	public Text totalText3;
	private Text timeText;
	private int hour_;
	private int min_;
	private int sec_;

	
	// Use this for initialization
	void Awake()
	{ 
		// Awake runs before OnEnable on the same object, so timeText is set before Initialize
		// first runs.
		timeText = timeObject.GetComponentInChildren<Text> ();
	}

	void OnEnable()
	{
		Initialize();
	}
	
	public void Initialize()
	{
		SupportDailyPack.main.ResetTime();
		// Example: TotalDay 7 and currentDay 2 give 4 days left.
		int total = SupportDailyPack.main.TotalDay - SupportDailyPack.main.currentDay - 1;

		// A negative count deactivates the panel, but the texts below are still written.
		if (total < 0) {
			this.gameObject.SetActive (false);
		}
		totalText1.text = total.ToString ();
		totalText2.text = total.ToString ();
		totalText3.text = total.ToString ();
		tittleText.text = string.Format ("{0} days left for daily reward",total);
		// Any value other than the exact string "yes" shows the countdown.
		if (SupportDailyPack.main.canSubGift == "yes") {
			ActiveDailyReward ();
		} else {
			DeactiveReward ();
		}
	}

	public void ActiveDailyReward ()
	{
		timeObject.SetActive (false);
		hideObject.SetActive (false);
		playObject.SetActive (true);
	}

	public void DeactiveReward ()
	{
		timeObject.SetActive (true);
		hideObject.SetActive (true);
		playObject.SetActive (false);
	}
	
	public void OnClick_Claim()
	{
		Hashtable data = new Hashtable ();
		data.Add ("1", 100);
		NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", data);
		BoosterObj[] boosters = new BoosterObj[] {new BoosterObj(ConstantObj.ExtraMove, 1), new BoosterObj (ConstantObj.Hourglass, 1)};
		// FindObjectOfType returns null when no active instance exists, so a RewardUI and a
		// RewardLuckyUI must be in the scene.
		FindObjectOfType<RewardUI> ().RewardBoosters (boosters,6);
		FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
		SupportDailyPack.main.Claimed();
		DeactiveReward();
	}
	
	void Update ()
	{
		if (timeObject.activeSelf) {
			timeText.text = ToTimerFormat (SupportDailyPack.main.TimeLeft);
		}
	}

	/// <summary>
	/// Truncates to whole seconds and pads each part to two digits. Example: 3725.9 gives 3725,
	/// which is 1 h, 2 min and 5 s, so the result is "01:02:05". Hours above 99 keep all their
	/// digits.
	/// </summary>
	private string ToTimerFormat(float t){
		int seconds = (int)(t);
		
		string formattedTime = string.Empty;
		
		// Integer division already floors here, so FloorToInt only converts the type.
		hour_ = Mathf.FloorToInt(seconds / 3600);
		min_ = Mathf.FloorToInt((seconds % 3600)/60);
		sec_ = Mathf.FloorToInt((seconds % 3600) % 60);
		
		formattedTime += hour_.ToString();
		if(formattedTime.Length < 2)
			formattedTime = "0"+formattedTime;
		
		formattedTime += ":";
		
		if(min_.ToString().Length < 2)
			formattedTime+="0";
		
		formattedTime += min_.ToString();
		
		formattedTime += ":";
		
		if(sec_.ToString().Length < 2)
			formattedTime+="0";
		
		formattedTime += sec_.ToString();
		
		return formattedTime;
	}
}
