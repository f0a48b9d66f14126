/*
 * Runs a one-hour countdown for an offer popup that keeps counting while the popup is closed or
 * the app is paused. On disable, pause or lost focus, quitPressed stores the seconds used under
 * YTimeToAdd and a timestamp under TimeSpent_Y. On enable or resume, CalculateTimeDifference adds
 * the time since that timestamp to the stored seconds. HardOfferSession then ticks TimeLeft down
 * every half second. Once the hour is used up, CloseTime resets the stored values and hides the
 * popup through Cancel_Click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;

public class IAPHardPopup : MonoBehaviour
{
	Text timeText;
	float timeToAdd;

	
	float TimeLeft;
	float TimeDifference;
    public GameObject timeObject;
    bool isPause = false;
    System.DateTime currentDate;
    float totalDifferenceInSeconds;
    float differencePlusRemainingTime;
	/// <summary>
	/// Set by OnApplicationPause so that the next focus gain resumes the countdown.
	/// </summary>
	bool hasfocus;

	/// <summary>
	/// Seconds per minute, used to convert the minutes field of the elapsed TimeSpan.
	/// </summary>
	public const float MAX_Y = 60f;

	float hour_;
	float min_;
	float sec_;

    void Awake()
    {
		timeText = timeObject.GetComponentInChildren<Text>();

    }

    void OnEnable()
    {
		LoadData ();
    }

	void Update(){
	}

	/// <summary>
	/// TimeLeft drops 0.5 for each 0.5 s wait, so it follows real seconds, and the first tick
	/// overwrites the placeholder text; isPause ends the coroutine before or between ticks.
	/// </summary>
	IEnumerator HardOfferSession()
    {
		timeText.text = "01:59:59";
		if(isPause){
			yield break;
		}

		
        while (TimeLeft >= 0)
        {
            TimeLeft -= .5f;
			timeText.text = ToTimerFormat(TimeLeft);
			if(isPause){
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			// CloseTime sets TimeLeft back to 3600, so the coroutine has to exit here rather than
			// through the while condition.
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
	
	/// <summary>
	/// Resets the offer to a full hour with no used time stored and the timestamp set to now, then
	/// hides it.
	/// </summary>
	void CloseTime(){
		TimeLeft = 3600;
		PlayerPrefs.SetFloat("YTimeToAdd", 0);
        PlayerPrefs.SetString("TimeSpent_Y", UnbiasedTime.Instance.Now().ToString());
		Cancel_Click ();
	}

    public void quitPressed()
    {
		isPause = true;
		StopCoroutine("HardOfferSession");
		// Seconds used so far, e.g. TimeLeft 3000 stores 600; with the timestamp this lets the
		// next load add the time spent away.
		TimeDifference = 3600 - TimeLeft;
		PlayerPrefs.SetFloat("YTimeToAdd", TimeDifference);
        PlayerPrefs.SetString("TimeSpent_Y", UnbiasedTime.Instance.Now().ToString());
		
    }

    void LoadData()
    {
		// CalculateTimeDifference overwrites timeToAdd in either case, reading 0 from GetFloat
		// when no value was stored.
		if (!PlayerPrefs.HasKey("YTimeToAdd"))
        {
            timeToAdd = 0;
        }
		isPause = false;
		CalculateTimeDifference();
		TimeLeft = 3600 - timeToAdd;
		if (gameObject.activeInHierarchy) {
			StartCoroutine("HardOfferSession");
		}
    }

    void CalculateTimeDifference()
    {
        currentDate = UnbiasedTime.Instance.Now();
        System.DateTime oldDate = System.Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_Y", UnbiasedTime.Instance.Now().ToString()));

        print("oldDate: " + oldDate);
		
        System.TimeSpan difference = currentDate.Subtract(oldDate);

        print("Difference: " + difference);

        // TimeSpan text is hh:mm:ss with optional fractions, e.g. 01:30:05.5 splits into 01, 30
        // and 05.5, giving 3600 + 1800 + 5.5 = 5405.5 seconds.
        string[] tempTimeDifferenceArr = difference.ToString().Split(':');

        float hoursInSec = float.TryParse(tempTimeDifferenceArr[0], out hoursInSec) ? hoursInSec : 0f;
        hoursInSec = hoursInSec * 3600f;
        float minsInSec = float.TryParse(tempTimeDifferenceArr[1], out minsInSec) ? minsInSec : 0f;
        minsInSec = minsInSec * MAX_Y;

        Debug.Log("minsInSec----------> " + minsInSec);

        float secsInSec = float.TryParse(tempTimeDifferenceArr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out secsInSec) ? secsInSec : 0f;

        Debug.Log("secsInSec----------> " + tempTimeDifferenceArr[2]);

        totalDifferenceInSeconds = hoursInSec + minsInSec + secsInSec;

        differencePlusRemainingTime = PlayerPrefs.GetFloat("YTimeToAdd") + totalDifferenceInSeconds;

        timeToAdd = differencePlusRemainingTime;
        // A total of an hour or more means the offer ran out while away, so it is closed at once.
        if (timeToAdd >= 3600) {
			timeToAdd = 0;
			CloseTime();
		}
    }

	void Close_Popup(){
	}

	public void OK_Click(){
		FindObjectOfType<UIControl>().OnClick_BuySpecial();
	}

	public void Cancel_Click(){
		
		if(IAPSpecialOne.times != -1){
			IAPSpecialOne.times = -1;	
		}
		// In the Game scene only this popup is hidden and isShowIAPHard is set; in any other scene
		// all UI is hidden and the flag is cleared.
		if(LoadingScene.CURRENT_SCENE == "Game"){
			UIServer.main.HideHardPopup();
			MenuAssistant.isShowIAPHard = true;
		}else{
			UIServer.main.HideAll();
			MenuAssistant.isShowIAPHard = false;
		}
	}

	void OnDisable(){
		// Saves progress whenever the popup is turned off, so the countdown goes on from the
		// stored time next time.
		quitPressed ();
	}

    public void ResumeGame()
    {
		hasfocus = false;
        Debug.LogWarning("Resume game");

		// Without a stored timestamp there is nothing to resume from, so no countdown starts.
		if(PlayerPrefs.HasKey("TimeSpent_Y"))
		{
			CalculateTimeDifference();

			isPause = false;
			TimeLeft = 3600 - timeToAdd;
			StartCoroutine("HardOfferSession");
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

    void OnApplicationFocus(bool focus)
    {
		// Focus regained after a pause always resumes. Focus regained without a pause resumes only
		// when DataAssistant.overview is set. Focus lost without a pause saves progress.
		if (focus && !hasfocus && DataAssistant.overview) {
			ResumeGame ();
			print("overview");

		}
				
		if (hasfocus && focus) {
			ResumeGame();
			
		}
		
		if (!focus && !hasfocus) {
			Debug.Log("unfocus");
			quitPressed();
			
		}
    }

	/// <summary>
	/// Formats whole seconds as HH:MM:SS, e.g. 3599.5 truncates to 3599, which is 0 h, 59 m and 59
	/// s and gives "00:59:59".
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
