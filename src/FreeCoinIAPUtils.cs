/*
 * Runs a repeating cooldown for a free coin offer and keeps it in PlayerPrefs across sessions. The
 * cooldown lasts MAX_TIME minutes, which LoadTimeForFreeCoin may take from ClassifyAssistant once
 * that value is available. The ready flag canFreeIAP is saved under "canFreeIAP"; while it is
 * "no", the elapsed seconds and an UnbiasedTime timestamp are saved under "FreeIAPTimeToAdd" and
 * "TimeSpent_FreeIAP". CalculateTimeDifference adds the time away on load and resume,
 * FreeCoinIAPSession counts the rest down, and quitPressed saves it on pause, focus loss, disable
 * and quit. DeactiveFreeIAP starts the wait and ActiveFreeIAP ends it, toggling warningObject.
 */
using UnityEngine;
using System.Collections;
using System;
public class FreeCoinIAPUtils : MonoBehaviour {
    public static FreeCoinIAPUtils main;
    public string canFreeIAP = "yes";
    public GameObject warningObject;
    private bool wasPaused;
    /// <summary>
    /// In minutes. It is replaced by ClassifyAssistant's timeToWatchFree unless that value is -1 or 0.
    /// </summary>
    public float MAX_TIME = 1440;
    private float timeToAdd;
    private DateTime currentDate;
    private DateTime oldDate;
    private float totalDifferenceInSeconds;
    private float differencePlusRemainingTime;
    public float TimeDifference;
    public float TimeLeft;
    private bool isPause;

    void Awake()
    {
        // Only the first instance is kept; later ones destroy their own GameObject at once.
        if (main != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            main = this;
        }
    }

    void Start()
    {
        StartCoroutine("LoadTimeForFreeCoin");
    }

    public void LoadTime()
    {
        // Reruns the load from outside, with timeToAdd cleared first.
        timeToAdd = 0;
        StartCoroutine("LoadTimeForFreeCoin");
    }

    private IEnumerator LoadTimeForFreeCoin()
    {
        int count = 0;
        // Polls every 0.1 s for at most 50 rounds, about five seconds, while the ClassifyAssistant
        // value is still 0.
        while (ClassifyAssistant.main.timeToWatchFree == 0)
        {
            yield return new WaitForSeconds(0.1f);
            count++;
            if (count >= 50)
                break;
        }
        yield return 0;
        if(ClassifyAssistant.main.timeToWatchFree > 0)
            MAX_TIME = ClassifyAssistant.main.timeToWatchFree;
        if (MAX_TIME != 0)
        {
            // Stops a countdown left running by an earlier load before LoadData may start another.
            if (TimeLeft > 0)
            {
                StopCoroutine("FreeCoinIAPSession");
            }
            LoadData();
        }
        else
        {
            timeToAdd = 0;
            canFreeIAP = "yes";
            ActiveFreeIAP();
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Takes half a second off TimeLeft every half second. Reaching zero calls ActiveFreeIAP; any
    /// other exit from the loop saves through quitPressed.
    /// </summary>
    private IEnumerator FreeCoinIAPSession()
    {
        if (isPause)
            yield break;

        while (TimeLeft >= 0 && canFreeIAP == "no")
        {
            TimeLeft -= 0.5f;
            if (isPause)
                yield break;
            yield return new WaitForSeconds(0.5f);
            if (TimeLeft <= 0)
            {
                timeToAdd = 0;
                canFreeIAP = "yes";
                ActiveFreeIAP();
                yield break;
            }
        }
        quitPressed();
        yield return 0;
    }

    private void LoadData()
    {
        canFreeIAP = PlayerPrefs.GetString("canFreeIAP", "yes");

        if (canFreeIAP == "no")
        {
            if (warningObject)
            {
                warningObject.SetActive(false);
            }
            // If the state is waiting but no elapsed time is saved, the countdown stays stopped
            // until ResumeGame or DeactiveFreeIAP starts it.
            if (!PlayerPrefs.HasKey("FreeIAPTimeToAdd"))
            {
                timeToAdd = 0;
            }
            else if (PlayerPrefs.HasKey("FreeIAPTimeToAdd"))
            {
                CalculateTimeDifference();
                // Example with MAX_TIME 30: 600 s saved plus 900 s away gives timeToAdd 1500 and
                // TimeLeft 300.
                TimeLeft = MAX_TIME * 60 - timeToAdd;
                StartCoroutine("FreeCoinIAPSession");
            }
        }
        else
        {
            ActiveFreeIAP();
        }
    }

    private void CalculateTimeDifference()
    {
        currentDate = UnbiasedTime.Instance.Now();
        // A missing timestamp defaults to now, which makes the gap zero.
        DateTime oldDate = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_FreeIAP", UnbiasedTime.Instance.Now().ToString()));

        TimeSpan Difference = currentDate.Subtract(oldDate);
        string timeString = Difference.ToString();
        string[] timeParts = timeString.Split(":"[0]);
        float hours;
        hours = float.TryParse(timeParts[0], out hours) ? hours : 0.0f;
        float minutes;
        minutes = float.TryParse(timeParts[1], out minutes) ? minutes : 0.0f;
        float seconds;
        seconds = float.TryParse(timeParts[2], out seconds) ? seconds : 0.0f;

        // The full gap in seconds, fractions included, is added to the saved elapsed time below.
        totalDifferenceInSeconds = (float)Difference.TotalSeconds;

        differencePlusRemainingTime = PlayerPrefs.GetFloat("FreeIAPTimeToAdd") + totalDifferenceInSeconds;

        timeToAdd = differencePlusRemainingTime;
        // Once saved time plus time away reaches the full duration, the offer becomes ready and is
        // saved at once.
        if (timeToAdd >= MAX_TIME * 60)
        {
            timeToAdd = 0;
            canFreeIAP = "yes";
            ActiveFreeIAP();
        }
    }

    public void pauseGame()
    {
        if (canFreeIAP == "no")
        {
            isPause = true;
            quitPressed();
            StopCoroutine("FreeCoinIAPSession");
        }
    }

    public void ResumeGame()
    {
        wasPaused = false;
        if (canFreeIAP == "yes")
            return;

        if (PlayerPrefs.HasKey("TimeSpent_FreeIAP"))
        {
            CalculateTimeDifference();
            isPause = false;
            TimeLeft = MAX_TIME * 60 - timeToAdd;
            StartCoroutine("FreeCoinIAPSession");
        }
    }

    public void quitPressed()
    {
        if (canFreeIAP == "no")
        {
            isPause = true;
            StopCoroutine("FreeCoinIAPSession");
            // Saves elapsed time rather than remaining time, so a different MAX_TIME on the next
            // load shortens or lengthens the rest of the wait.
            TimeDifference = MAX_TIME * 60 - TimeLeft;
            PlayerPrefs.SetFloat("FreeIAPTimeToAdd", TimeDifference);
            PlayerPrefs.SetString("TimeSpent_FreeIAP", UnbiasedTime.Instance.Now().ToString());
        }
        PlayerPrefs.SetString("canFreeIAP", canFreeIAP);
    }

    private void SetTimeFreeCoinIAP()
    {
        PlayerPrefs.SetFloat("FreeIAPTimeToAdd", timeToAdd);
        PlayerPrefs.SetString("TimeSpent_FreeIAP", UnbiasedTime.Instance.Now().ToString());
        PlayerPrefs.SetString("canFreeIAP", canFreeIAP);
    }

    public void WatchVideoAdsSuccess()
    {
    }

    public void ActiveFreeIAP()
    {
        canFreeIAP = "yes";
        // A session started while isPause is set exits at once; DeactiveFreeIAP and ResumeGame
        // clear the flag before they start one.
        isPause = true;
        if (warningObject)
        {
            warningObject.SetActive(true);
        }
        PlayerPrefs.SetString("canFreeIAP", canFreeIAP);
    }

    /// <summary>
    /// Starts a full MAX_TIME wait from now and hides warningObject until ActiveFreeIAP shows it
    /// again.
    /// </summary>
    public void DeactiveFreeIAP()
    {
        canFreeIAP = "no";
        timeToAdd = 0;
        SetTimeFreeCoinIAP();
        isPause = false;
        TimeLeft = MAX_TIME * 60 - timeToAdd;
        StartCoroutine("FreeCoinIAPSession");
        if (warningObject)
        {
            warningObject.SetActive(false);
        }
    }

    void OnDisable()
    {  
        // Saving here keeps the wait if only this object is disabled rather than the app quitting.
        quitPressed();
    }

    void OnApplicationQuit()
    {
        quitPressed();
    }

    void OnApplicationPause(bool pauseStatus)
    {
	    if(pauseStatus){
            wasPaused = true;
		    pauseGame();

        }
    }

    /// <summary>
    /// Resumes after a pause, resumes without one only when DataAssistant.overview is set, and
    /// saves on focus loss without a pause.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
	    if (focus && !wasPaused)
	    {
            if(DataAssistant.overview)
            {
                ResumeGame();
                print("overview");

            }
	    }
	    if (wasPaused && focus)
		ResumeGame();
        if (!focus && !wasPaused)
        {
            quitPressed();
    	}
    }
}
