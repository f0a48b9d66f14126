/*
 * Tracks a purchased ad-free period counted in days and shows or hides the remove-ads button to
 * match. CURRENT_TIME holds the purchased days, TimeLeft the remaining seconds, and a one-second
 * coroutine counts down until ActiveAds ends the period. On pause, focus loss, disable or quit,
 * the elapsed seconds, a timestamp and the day count are written to PlayerPrefs. On load or
 * resume, the time since that timestamp is added back before the countdown restarts. Purchases
 * arrive as a "BuyRemoveAds" notification and either extend the period or block the feature for
 * good.
 */
using UnityEngine;
using System.Collections;
using System;

public class RemoveAds : MonoBehaviour {

	public const float MAX_TIME_REMOVEADS1 = 7;
	public const float MAX_TIME_REMOVEADS2 = 30;


	public static RemoveAds main;
	[HideInInspector]
	public float CURRENT_TIME;
	public GameObject removeAds_btn;
	bool hasfocus=false;
	/// <summary>
	/// "yes" while an ad-free period is running and "no" otherwise; the string itself is saved to
	/// PlayerPrefs.
	/// </summary>
	public string canRemoveAds = "yes";
	float timeToAdd=0;
	/// <summary>
	/// Set to "yes" by a permanent purchase, after which the countdown and button are skipped.
	/// </summary>
	public string blockRemoveAds = "yes";
	public float TimeLeft;
	private DateTime currentDate;
	private DateTime oldDate;
	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	public float TimeDifference;
	private int min_;
	private int sec_;
	private int hour_;
	private int day_;
	void Awake()
	{
		main = this;
		NotificationCenter.DefaultCenter.AddObserver(this, "BuyRemoveAds");
		LoadData();
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate()
	{

	}
	void LoadData()
	{
		blockRemoveAds = PlayerPrefs.GetString("blockRemoveAds","no");
		// The PlayerPrefs default here is "no", so a fresh install starts unblocked.
		if (blockRemoveAds == "yes") {
			removeAds_btn.SetActive (false);
		} else {
			canRemoveAds = PlayerPrefs.GetString ("canRemoveAds", "no");
			if (canRemoveAds == "yes") {
				CURRENT_TIME = PlayerPrefs.GetFloat ("MAX", 0);
				if (!PlayerPrefs.HasKey ("RemoveAdsTimeToAdd")) {
					timeToAdd = 0;
				} else if (PlayerPrefs.HasKey ("RemoveAdsTimeToAdd")) {
					CalculateTimeDifference ();
					// Remaining seconds are the full period in seconds minus the elapsed seconds;
					// 7 days is 604800 seconds.
					TimeLeft = CURRENT_TIME * 24 * 60 * 60 -timeToAdd;
					StartCoroutine ("RemoveAdsSession");               
				}
			} else {
				ActiveAds();
			}
		}   
	}

	IEnumerator RemoveAdsSession(){
		Debug.Log(isPause+"isPause");          
		if (isPause) {
			yield break;
		}
		while (TimeLeft >=0) {
			TimeLeft-=1;
			if (isPause) {
				yield break;
			}

			yield return new WaitForSeconds (1f);            
			// Reaching zero ends the period through ActiveAds, which also hides the button and
			// stores "no".
			if (TimeLeft <= 0) {                
				timeToAdd=0;            
				canRemoveAds = "no";
				ActiveAds();   
				yield break;
			}

		}
		quitPressed();              
		yield return 0;
	}
	void CalculateTimeDifference(){
		currentDate=(UnbiasedTime.Instance.Now());
		CURRENT_TIME = PlayerPrefs.GetFloat("MAX");
		DateTime oldDate=Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_RemoveAds",UnbiasedTime.Instance.Now().ToString()));
		print("oldDate: "+oldDate);
		TimeSpan ts=currentDate.Subtract(oldDate);
		print("Difference: "+ts);          
		string currentDiff = ts.ToString();
		var result = (currentDate - oldDate).TotalDays;    
		string[] temp=currentDiff.Split(':');
		float hour_,min_,sec_;
		hour_=(float)Math.Truncate(ts.TotalHours);
		float to_HrMin= hour_*60*60;

		min_=float.TryParse (temp[1], out min_)?min_:0;
		float to_Min=min_*60;

		sec_=float.TryParse (temp[2], out sec_)?sec_:0;		

		totalDifferenceInSeconds=(float)result+to_HrMin+to_Min+sec_;
		differencePlusRemainingTime=PlayerPrefs.GetFloat("RemoveAdsTimeToAdd")+totalDifferenceInSeconds;	

		// timeToAdd now holds the seconds elapsed since the period began, across earlier sessions
		// and the time the app was closed.
		timeToAdd=differencePlusRemainingTime;


		// Once the elapsed seconds reach the purchased days in seconds, the period ends here.
		if (timeToAdd >= CURRENT_TIME*24*60*60) {
			timeToAdd =0;
			canRemoveAds = "no";
			ActiveAds();         
		}

	}

	bool isPause=false;
	public void pauseGame(){

		if (canRemoveAds == "yes") {
			quitPressed ();
		}

	}

	public void loadlevel(){
		pauseGame ();
	}

	public void ResumeGame(){
		hasfocus = false;
		if(canRemoveAds=="no" || blockRemoveAds=="yes"){
			return;
		}
		if(PlayerPrefs.HasKey("TimeSpent_RemoveAds"))
		{
			CalculateTimeDifference ();
			isPause=false;
			TimeLeft=CURRENT_TIME * 24 * 60 * 60-timeToAdd;
			StartCoroutine("RemoveAdsSession");
		}
	}
	public void quitPressed()
	{
		if (canRemoveAds == "yes") {
			isPause = true;
			StopCoroutine ("RemoveAdsSession");
			// Elapsed seconds are saved instead of TimeLeft, so the load path can add offline time
			// to them.
			TimeDifference = (CURRENT_TIME * 24 * 60 * 60) - TimeLeft;
			PlayerPrefs.SetFloat ("RemoveAdsTimeToAdd", TimeDifference);
			PlayerPrefs.SetString ("TimeSpent_RemoveAds", UnbiasedTime.Instance.Now ().ToString ());
			PlayerPrefs.SetFloat ("MAX", CURRENT_TIME);
		}
		PlayerPrefs.SetString ("canRemoveAds", canRemoveAds);
	}

	void SetTimeRemoveAds(){
		PlayerPrefs.SetFloat("RemoveAdsTimeToAdd",timeToAdd);
		PlayerPrefs.SetString("TimeSpent_RemoveAds",UnbiasedTime.Instance.Now().ToString());
		PlayerPrefs.SetString("canRemoveAds",canRemoveAds);
		PlayerPrefs.SetFloat("MAX", CURRENT_TIME);
	}

	public void BuyRemoveAdsSuccess(int max_time){           
		Hashtable hash = new Hashtable ();
		hash.Add ("1", max_time);

		// The purchase is routed through the notification center to the BuyRemoveAds handler
		// registered in Awake.
		NotificationCenter.DefaultCenter.PostNotification (this, "BuyRemoveAds", hash);
	}

	public void BuyRemoveAds(Notification receivedData){
		int max_time_removeads = (int)receivedData.data ["1"];          
		ActiveRemoveAds (max_time_removeads);
	}

	public void ActiveAds(){
		removeAds_btn.SetActive(false);
		canRemoveAds="no";
		PlayerPrefs.SetString("canRemoveAds", canRemoveAds);
		PlayerPrefs.SetFloat("MAX", 0f);
	}
	/// <summary>
	/// Extending an active period keeps the seconds already elapsed. Example: 2 days (172800 s)
	/// into a 7-day period, a 30-day purchase makes CURRENT_TIME 37 and TimeLeft 37 × 86400 −
	/// 172800 = 3024000 seconds, which is 35 days.
	/// </summary>
	public void ActiveRemoveAds(int max_time_removeads){
		float mCURRENT_TIME=0;            
		if (canRemoveAds == "no") {
			mCURRENT_TIME = 0;      
		} else {
			StopCoroutine ("RemoveAdsSession");
			mCURRENT_TIME =(CURRENT_TIME*24*60*60)-TimeLeft;
		}       
		switch(max_time_removeads){
		case 1:
			if(canRemoveAds=="no"){
				CURRENT_TIME=7;
			}
			else{
				CURRENT_TIME=7+CURRENT_TIME;
			}
			canRemoveAds="yes";  
			removeAds_btn.SetActive (true);            
			timeToAdd=0;           
			isPause=false;                      				
			TimeLeft=CURRENT_TIME * 24 * 60 * 60-mCURRENT_TIME;
			StartCoroutine("RemoveAdsSession"); 
			break;
		case 2:
			if(canRemoveAds=="no"){
				CURRENT_TIME=MAX_TIME_REMOVEADS2;
			}
			else{
				CURRENT_TIME=MAX_TIME_REMOVEADS2+CURRENT_TIME;
			}
			canRemoveAds="yes";
			removeAds_btn.SetActive (true);
			isPause = false;                                              			
			TimeLeft=CURRENT_TIME * 24 * 60 * 60-mCURRENT_TIME;
			StartCoroutine("RemoveAdsSession"); 
			break;
		case 3:
			// Case 3 is permanent: the countdown stops, the block is saved, and every
			// RemoveAdsPurchaseButton in the scene is set inactive.
			blockRemoveAds="yes";
			isPause = true;
			StopCoroutine ("RemoveAdsSession");
			PlayerPrefs.SetString("blockRemoveAds","yes");
			RemoveAdsPurchaseButton[] buttons = FindObjectsOfType<RemoveAdsPurchaseButton>();
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetInActive();
			}
			removeAds_btn.SetActive(false);
			break;
		}
		
	}



	void OnDisable(){
		quitPressed ();
	}

	void OnApplicationQuit()
	{
		quitPressed ();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			hasfocus = true;
			pauseGame ();
		}
	}
	void OnApplicationFocus(bool focus)
	{
		// Gaining focus after a real pause, or while DataAssistant.overview is set, resumes the
		// countdown; losing focus without a pause saves it.
		if (focus && !hasfocus && DataAssistant.overview) {
			ResumeGame ();
			return;
		}
		if (hasfocus && focus) {
			ResumeGame ();
		}
		if (!focus && !hasfocus) {
			quitPressed();
		}
	}
	
}
