/*
 * Shows the master pack price and a one-hour countdown that goes on while the popup is closed or
 * the app is paused, stored under ZTimeToAdd and TimeSpent_Z. OnEnable turns the timer back on,
 * and LoadData adds the time spent away to the stored seconds before MasterOfferSession ticks
 * down. When the hour runs out, CloseTime resets the stored values and hides only the timer,
 * leaving the popup open. The click handlers clear IAPSpecialOne state. In the Game scene they
 * hide this popup; in other scenes they hide all UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;

public class IAPMasterPopup : MonoBehaviour
{
	Text timeText;
	float timeToAdd;

	
	float TimeLeft;
	float TimeDifference;

	public const float MAX_X = 60f;

	float hour_;
	float min_;
	float sec_;
	public GameObject timeObject;
	public GameObject master_object;
	bool isPause = false;
	System.DateTime currentDate;
	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	bool hasfocus;

	/// <summary>
	/// The timer object is turned back on because CloseTime hides it when an earlier countdown ran
	/// out.
	/// </summary>
	void OnEnable(){
		timeObject.SetActive(true);
		timeText = timeObject.GetComponentInChildren<Text>();
		LoadData();
	}

	void Start () {
		if (CC_Interface.Current.SaleState) {
			int x = (int)CC_Interface.Current.propo_sale;
			// With x = 10, 2500*110/100 = 2750, shown with group separators.
			master_object.GetComponent<Text>().text = (2500*(100+x)/100).ToString("N0");
		}
		// Only in the Game scene: stores master = 1 in PlayerPrefs and refreshes
		// ClassifyAssistant's pack and user state, once per instance.
		if(LoadingScene.CURRENT_SCENE == "Game"){
			PlayerPrefs.SetInt("master",1);
			ClassifyAssistant.main.UpdateAppearPack();
			ClassifyAssistant.main.ConvertUser();
		}
	}
	void Update(){
	}

	void LoadData()
	{
		if (!PlayerPrefs.HasKey("ZTimeToAdd"))
		{
			timeToAdd = 0;
		}
		isPause = false;
		CalculateTimeDifference();
		TimeLeft = 3600 - timeToAdd;
		// Started even when the object is inactive in the hierarchy, where StartCoroutine fails.
		StartCoroutine("MasterOfferSession");
	}
	
	IEnumerator MasterOfferSession()
	{
		timeText.text = "01:59:59";
		if(isPause){
			yield break;
		}


		// TimeLeft drops 0.5 for each 0.5 s wait; quitPressed sets isPause, which ends the
		// coroutine at the next check.
		while (TimeLeft >= 0)
		{
			TimeLeft -= .5f;
			timeText.text = ToTimerFormat(TimeLeft);
			if(isPause){
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			// Reaching zero resets everything through CloseTime, which sets TimeLeft back to 3600,
			// so the coroutine exits here.
			if(TimeLeft <=0){
				timeToAdd = 0;
				CloseTime();
				yield break;
			}
		}
		CloseTime ();
		quitPressed ();
		
		yield return 0;
	}
	void CalculateTimeDifference()
	{
		currentDate = UnbiasedTime.Instance.Now();
		System.DateTime oldDate = System.Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_Z", UnbiasedTime.Instance.Now().ToString()));

		System.TimeSpan difference = currentDate.Subtract(oldDate);
		
		// For example 00:45:10 gives 0 + 45*60 + 10 = 2710 seconds spent away.
		string[] tempTimeDifferenceArr = difference.ToString().Split(':');
		
		float hoursInSec = float.TryParse(tempTimeDifferenceArr[0], out hoursInSec) ? hoursInSec : 0f;
		hoursInSec = hoursInSec * 3600f;
		float minsInSec = float.TryParse(tempTimeDifferenceArr[1], out minsInSec) ? minsInSec : 0f;
		minsInSec = minsInSec * MAX_X;
		
		float secsInSec = float.TryParse(tempTimeDifferenceArr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out secsInSec) ? secsInSec : 0f;
		
		totalDifferenceInSeconds = hoursInSec + minsInSec + secsInSec;
		
		differencePlusRemainingTime = PlayerPrefs.GetFloat("ZTimeToAdd") + totalDifferenceInSeconds;
		
		timeToAdd = differencePlusRemainingTime;
		// Once the stored time plus the time away reaches an hour, the offer has expired and the
		// timer is closed.
		if (timeToAdd >= 3600) {
			timeToAdd = 0;
			CloseTime();
		}
	}

	void Close_Popup(){
		// Clears the IAPSpecialOne number and levelLose unless number is 1.
		if (IAPSpecialOne.number != 1) {
			IAPSpecialOne.number = -1;
			IAPSpecialOne.levelLose = 0;
		}
	}

	public void OK_Click(){
		Close_Popup();
		if(LoadingScene.CURRENT_SCENE == "Game"){
			UIServer.main.HideIAPMasterPopup();
			MenuAssistant.isShowIAPSpecial = true;//Show IAPSpecial sau khi an tuy chon
		}else{
			MenuAssistant.isShowIAPSpecial = false;
			NotificationCenter.DefaultCenter.PostNotification(this, "HideMasterButton");
			UIServer.main.HideAll();
		}
	}

	/// <summary>
	/// Runs the same steps as OK_Click.
	/// </summary>
	public void OK_Buy(){
		Close_Popup();
		if(LoadingScene.CURRENT_SCENE == "Game"){
			UIServer.main.HideIAPMasterPopup();
			MenuAssistant.isShowIAPSpecial = true;//Show IAPSpecial sau khi an tuy chon
		}else{
			MenuAssistant.isShowIAPSpecial = false;
			NotificationCenter.DefaultCenter.PostNotification(this, "HideMasterButton");
			UIServer.main.HideAll();
		}
	}

	public void Cancel_Click(){
		// The same reset as Close_Popup, done inline, but no HideMasterButton notification is
		// posted in any scene.
		if (IAPSpecialOne.number != 1) {
			IAPSpecialOne.number = -1;
			IAPSpecialOne.levelLose = 0;
		}
		if(LoadingScene.CURRENT_SCENE == "Game"){
			UIServer.main.HideIAPMasterPopup();
			MenuAssistant.isShowIAPSpecial = true;//Show IAPSpecial sau khi an tuy chon
		}else{
			MenuAssistant.isShowIAPSpecial = false;
			UIServer.main.HideAll();
		}
	}

	void OnDisable(){
		quitPressed ();
	}

	
	public void ResumeGame()
	{
		hasfocus = false;
		
		// Without a stored timestamp there is nothing to resume from.
		if(PlayerPrefs.HasKey("TimeSpent_Z"))
		{
			CalculateTimeDifference();
			
			isPause = false;
			TimeLeft = 3600 - timeToAdd;
			StartCoroutine("MasterOfferSession");
		}
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus){
			hasfocus = true;
			pauseGame();
		}
	}
	
	public void pauseGame(){
		isPause = true;
		quitPressed();
	}
	
	/// <summary>
	/// Focus regained after a pause always resumes. Focus regained without a pause resumes only
	/// when DataAssistant.overview is set. Focus lost without a pause saves progress.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (focus && !hasfocus && DataAssistant.overview) {
			ResumeGame ();
		}
		
		if (hasfocus && focus) {
			ResumeGame();
		}
		
		if (!focus && !hasfocus) {
			quitPressed();
		}
	}
	/// <summary>
	/// Expiry zeroes the stored seconds, stamps the current time and hides only the timer object.
	/// </summary>
	void CloseTime(){
		TimeLeft = 3600;
		PlayerPrefs.SetFloat("ZTimeToAdd", 0);
		PlayerPrefs.SetString("TimeSpent_Z", UnbiasedTime.Instance.Now().ToString());
		timeObject.SetActive(false);
	}

	public void quitPressed()
	{
		isPause = true;
		StopCoroutine("MasterOfferSession");
		// Seconds used so far, e.g. TimeLeft 1800 stores 1800, so the next load adds the time away
		// to it.
		TimeDifference = 3600 - TimeLeft;
		PlayerPrefs.SetFloat("ZTimeToAdd", TimeDifference);
		PlayerPrefs.SetString("TimeSpent_Z", UnbiasedTime.Instance.Now().ToString());
		
	}
	
	/// <summary>
	/// Formats whole seconds as HH:MM:SS, e.g. 61.5 truncates to 61, giving "00:01:01".
	/// </summary>
	string ToTimerFormat(float t)
	{
		int newT = (int)t;
		string timeString = string.Empty;
		
		hour_ = Mathf.FloorToInt (newT / 3600);
		min_ = Mathf.FloorToInt ((newT % 3600) / 60);
		sec_ = Mathf.FloorToInt((newT % 3600) %60);
		
		timeString += hour_;
		if(timeString.Length <2)
		{
			timeString = "0" + timeString;
		}
		timeString = timeString + ":";
		if(min_.ToString().Length<2)
		{
			timeString = timeString + "0";
		}
		timeString = timeString + min_;
		timeString = timeString + ":";
		if(sec_.ToString().Length<2)
		{
			timeString = timeString + "0";
		}
		timeString = timeString + sec_;
		
		return timeString;
	}
}
