/*
 * Runs a paid daily-gift subscription whose state is kept in PlayerPrefs as "yes"/"no" strings
 * plus saved timestamps. On Start, LoadData restores that state, ends the subscription once the
 * whole days since purchase reach TotalDay, and resumes a 24-hour (86400-second) countdown by
 * adding the real time passed since the last save to the saved progress. RewardDailySession ticks
 * TimeLeft down and marks a gift as ready at zero. Quitting, pausing and losing focus save
 * progress through quitPressed, and ResumeGame recomputes it, while BuyRewardDaily and Claimed
 * start or restart the cycle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class SupportDailyPack : MonoBehaviour {

	public const float MAX_TIME_GIFT = 1440f; //convert the daily gift timer reset from 1 days to 1.440 minutes
	
	public static SupportDailyPack main = null;
	/// <summary>
	/// Static, so DailyPopup opens from LoadData at most once per app run even if the component is
	/// created again.
	/// </summary>
	public static bool dailyPopupShown = false;
	public const int PRIZE = 300;

	public string canRewardDaily = "no";
	public string canSubGift = "no";
	bool hasfocus = false;
	public int TotalDay;
	public int currentDay;

	float timeToAdd;
	DateTime currentDate;
	DateTime oldDate;
	DateTime startDate;
	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	public float TimeDifference;
	public float TimeLeft;
	int min_;
	int sec_;
	int hour_;
	bool isPause = false;

	void Start () {
		main = this;
		LoadData ();
		NotificationCenter.DefaultCenter.AddObserver (this, "BuyRewardDaily");

	}

	/// <summary>
	/// Lowers TimeLeft by 0.5 every half second. If canSubGift turns "yes" elsewhere, the loop ends
	/// and quitPressed saves that flag.
	/// </summary>
	IEnumerator RewardDailySession () {
		if (isPause)
			yield break;
			while (TimeLeft >= 0 && canSubGift == "no") {
				TimeLeft -= 0.5f;
				
				if (isPause)
					yield break;
				yield return new WaitForSeconds (0.5f);
					if (TimeLeft <= 0) {
						timeToAdd = 0;
						canSubGift = "yes";
						ActiveRewardDaily ();
						yield break;
					}
			}
			quitPressed ();
			yield return 0;
	}

	void LoadData () {
		TotalDay = PlayerPrefs.GetInt ("TotalDay", 0);
		canRewardDaily = PlayerPrefs.GetString ("canRewardDaily", "no");
		canSubGift = PlayerPrefs.GetString ("canSubGift", "no");
		if (canRewardDaily == "yes") {
			// With no saved start date this falls back to now, giving currentDay 0. Dates
			// round-trip through ToString and Convert.ToDateTime.
			startDate = Convert.ToDateTime (PlayerPrefs.GetString ("Time_StartRewardDaily", UnbiasedTime.Instance.Now ().ToString ()));
			currentDate = UnbiasedTime.Instance.Now ();
			// Counts whole days only, so a start 3 days 20 hours ago gives 3.
			currentDay = (currentDate - startDate).Days;
			//After checking the remaining days
			if (currentDay >= TotalDay) {
				//Set the finish to all value and save
				canRewardDaily = "no";
				canSubGift = "no";
				SetTimeRewardDaily();
				//Active notify when the avarage of days does not recivie the gifts
				if (LoadingScene.CURRENT_SCENE == "Menu") {
					UIServer.main.ShowPage ("NotifySubScription");
				}
				return;
			}
		
			if (canSubGift == "no") {
				// With no saved progress, no countdown is started here.
				if (!PlayerPrefs.HasKey ("RewardDailyTimeToAdd")) {
					timeToAdd = 0;
				} else if (PlayerPrefs.HasKey ("RewardDailyTimeToAdd")) {
					isPause = false;
					CalculateTimeDifference();
					// For example, a saved 80000 seconds plus 4000 seconds offline gives timeToAdd
					// 84000 and TimeLeft 2400. If a full day has passed, timeToAdd is 0 and
					// canSubGift is "yes", so the coroutine only saves, and the popup below opens.
					TimeLeft = 86400f - timeToAdd;
					StartCoroutine ("RewardDailySession");
				}
			}
			if (canSubGift == "yes" && !dailyPopupShown) {
				UIServer.main.ShowPage ("DailyPopup");
				dailyPopupShown = true;
			}
		}
	}

	public void ResetTime () {
		startDate = Convert.ToDateTime (PlayerPrefs.GetString ("Time_StartRewardDaily", UnbiasedTime.Instance.Now ().ToString ()));
		currentDate = UnbiasedTime.Instance.Now ();
		currentDay = (currentDate - startDate).Days;
	}

	void CalculateTimeDifference () {
		currentDate = UnbiasedTime.Instance.Now ();
		oldDate = Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_RewardDaily", UnbiasedTime.Instance.Now ().ToString ()));
			
		print ("oldDate: " + oldDate);
			
		// Seconds since the last save, taken from TotalDays, so 1.5 days gives 129600.
		float TotalDateInSeconds = (float)(currentDate - oldDate).TotalDays * 24 * 3600;
		TimeSpan Difference = currentDate.Subtract (oldDate);

		print ("Difference: " + Difference);
			
		string[] Parts = Difference.ToString ().Split (":" [0]);
			
		float Hours;
		if (float.TryParse (Parts [0], out Hours))
			Hours = Hours;
		else
			Hours = 0;
		float HoursInSeconds = Hours * 3600;
			
		float Minutes;
		if (float.TryParse (Parts [1], out Minutes))
			Minutes = Minutes;
		else
			Minutes = 0;
		float MinutesInSeconds = Minutes * 60;
			
		float Seconds;
		if (float.TryParse (Parts [2], out Seconds))
			Seconds = Seconds;
		else
			Seconds = 0;

		totalDifferenceInSeconds = TotalDateInSeconds;
		// Adds the progress that was saved before the app stopped.
		differencePlusRemainingTime = PlayerPrefs.GetFloat ("RewardDailyTimeToAdd") + totalDifferenceInSeconds;

		timeToAdd = differencePlusRemainingTime;
		// Once 24 hours have built up, the gift becomes ready and progress is reset and saved.
		if (timeToAdd >= 86400f) {
			timeToAdd = 0;
			canSubGift = "yes";
			SetTimeRewardDaily();
		} 
	}

	public void ActiveRewardDaily () {
		canSubGift = "yes";
		canRewardDaily = "yes";
		timeToAdd = 0;
		isPause = false;
		StopCoroutine("RewardDailySession");
		SetTimeRewardDaily ();
	}

	/// <summary>
	/// Does nothing without an active subscription. While counting, it stores the seconds already
	/// done, for example TimeLeft 60000 saves 26400, with a timestamp that CalculateTimeDifference
	/// later measures from.
	/// </summary>
	public void quitPressed () {
		if(canRewardDaily == "no")
			return;
			if (canSubGift == "no") {
				isPause = true;
				StopCoroutine ("RewardDailySession");
				TimeDifference = 86400 - TimeLeft;
				PlayerPrefs.SetFloat ("RewardDailyTimeToAdd", TimeDifference);
				PlayerPrefs.SetString ("TimeSpent_RewardDaily", UnbiasedTime.Instance.Now ().ToString ());
			}
			PlayerPrefs.SetString ("canSubGift", canSubGift);
	}

	/// <summary>
	/// Also resets the saved timestamp to now, so later elapsed time is measured from this call.
	/// </summary>
	void SetTimeRewardDaily () {
		PlayerPrefs.SetFloat ("RewardDailyTimeToAdd", timeToAdd);
		PlayerPrefs.SetString ("TimeSpent_RewardDaily", UnbiasedTime.Instance.Now ().ToString ());
		PlayerPrefs.SetString ("canSubGift", canSubGift);
		PlayerPrefs.SetString ("canRewardDaily", canRewardDaily);
	}

	public void OnClick_Subscription () {
		if (FieldData.unable)
			return;
		if (canRewardDaily == "no") {
			//Show subscription asap
			UIServer.main.ShowPage ("SubScriptionPopup");
		} else {			
			//Show if it already active
			UIServer.main.ShowPage ("DailyPopup");
		}
	}

	/// <summary>
	/// Reached through the BuyRewardDaily notification. Each purchase resets the start date and
	/// copies TotalDay. A first purchase makes a gift ready at once. An active one with a gift
	/// pending only resets progress, and one mid-countdown keeps its timer.
	/// </summary>
	public void BuyRewardDaily (Notification receivedData) {
		TotalDay = FieldData.main.TotalDay;
		PlayerPrefs.SetString ("Time_StartRewardDaily", UnbiasedTime.Instance.Now ().ToString ());
		if (canRewardDaily == "no") {
			//Active item as start the time
			timeToAdd = 0;
			canSubGift = "yes";
			canRewardDaily = "yes";
			isPause = true;
			SetTimeRewardDaily ();
		} else if (canSubGift == "yes") {
			timeToAdd = 0;
			isPause = true;
			SetTimeRewardDaily ();
			//Just add days
		}

		UIServer.main.ShowPage ("DailyPopup");
	}

	/// <summary>
	/// Restarts a full 86400-second countdown after a gift is taken.
	/// </summary>
	public void Claimed () {
		timeToAdd = 0;
		canSubGift = "no";
		TimeLeft = 86400f - timeToAdd;
		isPause = false;
		StartCoroutine ("RewardDailySession");
		SetTimeRewardDaily ();
	}

	void OnApplicationQuit() {
		quitPressed ();
	}

	void OnDisable () {

	}
	/// <summary>
	/// hasfocus records that the app was paused, so regaining focus resumes the countdown.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			hasfocus = true;
			pauseGame ();
		}
	}
	public void Close_OnClick () {
		if (LoadingScene.CURRENT_SCENE == "Game")
			GamePlayUI.main.CancelBooster ();
		else
			UIServer.main.HideAll ();
	}
	public void pauseGame(){
		if (canSubGift == "no") {
			isPause = true;
			quitPressed ();
		}

	}

	public void loadlevel ()
	{
		quitPressed ();

	
	}

	/// <summary>
	/// Nothing resumes while a gift is waiting or before any timestamp has been saved.
	/// </summary>
	public void ResumeGame(){
		hasfocus = false;
		if (canSubGift == "yes")
			return;
		if (PlayerPrefs.HasKey ("TimeSpent_RewardDaily")) {
			CalculateTimeDifference();		
			isPause = false;
			TimeLeft = 86400f - timeToAdd;
			StartCoroutine ("RewardDailySession");
		}


	}
	/// <summary>
	/// Regaining focus resumes the countdown after a pause, or whenever DataAssistant.overview is
	/// set. Losing focus without a prior pause saves progress.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{	
		if (focus && !hasfocus && DataAssistant.overview) {
			//Resume
			ResumeGame();
		}
		if (hasfocus && focus)
		{
			//Resume
			ResumeGame();
		}
		if (!focus && !hasfocus)
		{
			quitPressed();
				
		}
	}






}
