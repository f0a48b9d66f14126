/*
 * Keeps a life counter capped at 5 that refills one life per 900 seconds, both while the game runs
 * and while it is paused or closed. A coroutine counts the current refill period down in
 * half-second steps. On pause, focus loss, disable or quit, the countdown stops, and the seconds
 * already spent in the period and a timestamp are saved to PlayerPrefs. On start or resume, the
 * time since that timestamp is added to the saved seconds, whole 900-second periods become lives,
 * and the remainder sets TimeLeft before the coroutine restarts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class LivesUtil : MonoBehaviour {

	public const float MAX_TIME = 15;
	public static LivesUtil main;
	public string strTimeOut="max";
	public string checkNowLives="yes";
	private float min_;
	private float sec_;
	float timeOut;
	public float totalTime;
	
	private System.DateTime m_timeStart;
	private float deltatime;
	/// <summary>
	/// Shared life count; 5 is the cap, and the countdown runs only while it is below 5.
	/// </summary>
	public static int LifeCounter = 5;
	private DateTime currentDate;
	private DateTime oldDate;
	private float TimeDifference;
	/// <summary>
	/// Seconds already spent in the current refill period; TimeLeft starts from 900 minus this.
	/// </summary>
	public float timeToAdd = 0;
	float differencePlusRemainingTime;
	float totalDifferenceInSeconds;

	bool wasPaused=false;
	void Awake(){
		main=this;
		if(!PlayerPrefs.HasKey("LifeCounter"))
		{
			LifeCounter=5;
		}
		else if(PlayerPrefs.HasKey("LifeCounter"))
		{
			LifeCounter=PlayerPrefs.GetInt("LifeCounter",5);
		}
		if(!PlayerPrefs.HasKey("RunningGameTimeToAdd"))
		{
			timeToAdd=0;
		}
		else if(PlayerPrefs.HasKey("RunningGameTimeToAdd"))
		{
			 LifeCounter=PlayerPrefs.GetInt("LifeCounter",5);
			CalculateTimeDifference ();
			TimeLeft=900-timeToAdd;
			StartCoroutine("LiveSession");
		}
	}
	void FixedUpdate(){
	}
	
	/// <summary>
	/// Seconds left until the next life, counted down from 900.
	/// </summary>
	public float TimeLeft;
	bool isPause=false;
	IEnumerator LiveSession(){
		if (isPause) {
			yield break;
		}
		while (LifeCounter < 5) {
			// Drops by 0.5 before each 0.5-second wait, so TimeLeft follows real seconds.
			TimeLeft-=1*0.5f;
			if (isPause) {
				yield break;
			}
			yield return new WaitForSeconds (0.5f);
			if (TimeLeft <= 0) {
				 TimeLeft=900;
				if (LifeCounter < 5) {
					LifeCounter++;
					FieldData.main.UpdateLive (LifeCounter);
				}
				timeToAdd=0;
			}
			if (LifeCounter >= 5) {
				LifeCounter=5;
				PlayerPrefs.SetInt("LifeCounter",5);
				yield break;
			}
		}
		PlayerPrefs.SetInt("LifeCounter",5);
		yield return 0;
	}
	void CalculateTimeDifference(){

		currentDate=(UnbiasedTime.Instance.Now());
		Debug.Log("Current Date----->" + currentDate);
		DateTime oldDate=Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_OnApplicationPause",UnbiasedTime.Instance.Now().ToString()));
		print("oldDate: "+oldDate);
		TimeSpan elapsed=currentDate.Subtract(oldDate);
		print("Difference: "+elapsed);
		string currentDiff = elapsed.ToString();
		string[] timeParts=currentDiff.Split(':');
		float hour_,min_,sec_;
		// Hours come from TotalHours, not from the split text, so a day prefix is still counted.
		// Example: "1.02:05:30" gives 26 hours (93600 s), then 300 s from the minute field and 30
		// s from the second field, 93930 s in all.
		hour_=(float)Math.Truncate(elapsed.TotalHours);
		float hoursInSeconds= hour_*60*60;
		
		min_=float.TryParse (timeParts[1], out min_)?min_:0;
		float minutesInSeconds=min_*60;
		
		sec_=float.TryParse (timeParts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out sec_)?sec_:0;
		
		Debug.Log(hoursInSeconds+":"+minutesInSeconds+":"+sec_);
		
		totalDifferenceInSeconds=hoursInSeconds+minutesInSeconds+sec_;
		// Example: 600 saved seconds plus 1500 elapsed gives 2100, which adds two lives and leaves
		// 300 seconds into the next period, so TimeLeft becomes 600.
		differencePlusRemainingTime=PlayerPrefs.GetFloat("RunningGameTimeToAdd",0)+totalDifferenceInSeconds;	
		Debug.Log("TIME TO ADD AFTER RESUME---------> " + timeToAdd);
		if (LifeCounter < 5) {
			LifeCounter+=(int)(differencePlusRemainingTime/(900));
			Debug.Log("RESUME----> "+(LifeCounter));
			if (LifeCounter >= 5) {
				LifeCounter=5;
				isPause=true;
				PlayerPrefs.SetFloat("RunningGameTimeToAdd",0);
				PlayerPrefs.SetString("TimeSpent_OnApplicationPause",UnbiasedTime.Instance.Now().ToString());
			} else {
				timeToAdd = (int)differencePlusRemainingTime % 900;
				isPause=false;
			}
		} 
	}

	public void loadlevel(){
		 if (LifeCounter != 5) {
				quitPressed();
		}
	}

	public void pauseGame(){

		 if (LifeCounter < 5) {
				quitPressed();

		}
	}
	public void ResumeGame(){
		wasPaused = false;
		LifeCounter=PlayerPrefs.GetInt("LifeCounter",5);
		if (LifeCounter >= 5) {
			return;
		}
		if(PlayerPrefs.HasKey("TimeSpent_OnApplicationPause"))
		{
			CalculateTimeDifference ();
			isPause=false;
			TimeLeft=900-timeToAdd;
			// Stopping first keeps a single countdown running; two copies would both subtract
			// time.
			StopCoroutine("LiveSession");
			StartCoroutine("LiveSession");

		}
	}
	public void quitPressed()
	{
		 if (LifeCounter < 5) {

				isPause=true;
				StopCoroutine("LiveSession");
			TimeDifference=(900)-TimeLeft;
				PlayerPrefs.SetFloat("RunningGameTimeToAdd",TimeDifference);
				PlayerPrefs.SetString("TimeSpent_OnApplicationPause",UnbiasedTime.Instance.Now().ToString());

		}
		PlayerPrefs.SetInt("LifeCounter",LifeCounter);
	}

	void OnDisable(){
		quitPressed ();
	}

	void OnApplicationQuit()
	{
		quitPressed ();
	}
	
	/// <summary>
	/// wasPaused marks that a real pause happened, so the next focus gain resumes the countdown.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			wasPaused = true;
			pauseGame ();
		}
	}
	void OnApplicationFocus(bool focus)
	{
		if (focus && !wasPaused && DataAssistant.overview) {
			ResumeGame ();
			print("overview");
		}
		if (wasPaused && focus) {
			ResumeGame ();
		}
		if (!focus && !wasPaused) {
			quitPressed();
		}
	}
	
}
