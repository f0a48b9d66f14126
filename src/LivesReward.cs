/*
 * Runs a timed reward period, shown as a countdown on limitlive_object, and keeps it across app
 * exits through PlayerPrefs. A "RewardLimitLives" notification starts a 120-minute period or adds
 * 120 minutes to one that is running. LimitLivesSession counts TimeLeft down each second.
 * quitPressed saves the elapsed seconds, the period length and an UnbiasedTime timestamp. LoadData
 * or ResumeGame then adds the time away through CalculateTimeDifference. When the period ends,
 * ActiveAds clears the flag and hides the timer.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class LivesReward : MonoBehaviour
{
    /// <summary>
    /// Period length in minutes; it grows by 120 per stacked reward and is saved under "MAX_LIMIT".
    /// </summary>
    [HideInInspector] public float MAX_LIMIT = 120f;//120mins
    public GameObject limitlive_object;

    private Text time_text;

    /// <summary>
    /// Set on app pause so that the next focus resumes the timer; ResumeGame clears it.
    /// </summary>
    bool hasfocus;
    /// <summary>
    /// 1 while a reward period runs, otherwise 0; stored under "FreeLive".
    /// </summary>
    public int freelive = 0;
    float timeToAdd = 0;
    public float TimeLeft = 0;
    DateTime currentDate;
    DateTime oldDate;
    float totalDifferenceInSeconds;
    float differencePlusRemainingTime;
    public float TimeDifference = 0;
    int min_;
    int sec_;
    int hour_;
    int day_;
    bool isPause = false;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "RewardLimitLives");
        if (limitlive_object)
        {
            time_text = limitlive_object.GetComponentInChildren<Text>();
        }
        LoadData();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Restores a running period: it reloads the length, adds the time away and restarts the
    /// countdown. With no active period, ActiveAds resets the saved values.
    /// </summary>
    private void LoadData()
    {
        freelive = PlayerPrefs.GetInt("FreeLive", 0);

        if (freelive == 1)
        {
            if (!PlayerPrefs.HasKey("LimitLivesTimeToAdd"))
            {
                timeToAdd = 0;
            }
            else if (PlayerPrefs.HasKey("LimitLivesTimeToAdd"))
            {
                MAX_LIMIT = PlayerPrefs.GetFloat("MAX_LIMIT",120);
                CalculateTimeDifference();
				TimeLeft = (MAX_LIMIT*60) - timeToAdd;
                // CalculateTimeDifference may have ended the period and set freelive to 0; in that
                // case no countdown starts.
                if (freelive == 1)
                {
                    if (limitlive_object)
                    {
                        time_text.text = ToTimerFormat(TimeLeft);
                    }
                    StartCoroutine("LimitLivesSession");
                }
            }
        }
        else
        {
            ActiveAds();
        }
    }

    /// <summary>
    /// Ticks once per second and updates the text, then ends the period through ActiveAds when
    /// TimeLeft reaches zero. Setting isPause stops it at the next tick.
    /// </summary>
    IEnumerator LimitLivesSession()
    {
        if (isPause)
        {
            yield break;
        }
        while (TimeLeft >= 0)
        {
            TimeLeft--;
            if (time_text)
            {
                time_text.text = ToTimerFormat(TimeLeft);
            }
			if (isPause)
			{
				yield break;
			}
            yield return new WaitForSeconds(1f);
			if (TimeLeft <= 0f)
            {
                timeToAdd = 0;
                freelive = 0;
                ActiveAds();
                yield break;
            }
        }
        quitPressed();

        yield return 0;
    }

    /// <summary>
    /// Elapsed time is the saved elapsed seconds plus the seconds since the saved UnbiasedTime
    /// timestamp. Example: 1800 s saved plus one hour away gives 5400, below 7200 for 120 minutes,
    /// so 1800 s remain.
    /// </summary>
    void CalculateTimeDifference()
    {
        currentDate = UnbiasedTime.Instance.Now();
        oldDate = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_LimitLive", UnbiasedTime.Instance.Now().ToString()));

        print("oldDate: " + oldDate);

        TimeSpan difference = currentDate.Subtract(oldDate);
        print("Difference: " + difference);

        string diff = difference.ToString();

        string[] tempTime = diff.Split(':');

        float tempDifHour;
        tempDifHour = float.TryParse(tempTime[0], out tempDifHour) ? tempDifHour : 0f;
        float toSecoundsCoverted = tempDifHour * 3600;

        float tempDifMin;
        tempDifMin = float.TryParse(tempTime[1], out tempDifMin) ? tempDifMin : 0f;
        float minToSecond = tempDifMin * 60;

        float tempDifSecound;
        tempDifSecound = float.TryParse(tempTime[2], out tempDifSecound) ? tempDifSecound : 0f;

        totalDifferenceInSeconds = (float)difference.TotalSeconds;

        differencePlusRemainingTime = PlayerPrefs.GetFloat("LimitLivesTimeToAdd") + totalDifferenceInSeconds;

        timeToAdd = differencePlusRemainingTime;

        // Reaching the full length ends the period here and hides the timer; otherwise the timer
        // is shown.
        if (timeToAdd >= (MAX_LIMIT*60f))
        {
            timeToAdd = 0;
            freelive = 0;
            ActiveAds();
            if (limitlive_object)
            {
                limitlive_object.SetActive(false);
            }
        }
        else
        {
            if (limitlive_object)
            {
                limitlive_object.SetActive(true);
            }
        }
    }

    public void pauseGame()
    {
        if (freelive == 1)
        {
            quitPressed();
        }
    }

    public void loadlevel()
    {
        pauseGame();
    }

    /// <summary>
    /// The running session is stopped first so the restarted one is the only countdown; if the time
    /// away finished the period, nothing restarts.
    /// </summary>
    public void ResumeGame()
    {
        hasfocus = false;

        if (freelive == 0)
        {
            return;
        }
        if (PlayerPrefs.HasKey("TimeSpent_LimitLive"))
        {
            StopCoroutine("LimitLivesSession");
            CalculateTimeDifference();
            if (freelive == 0)
            {
                return;
            }
            isPause = false;
			TimeLeft = (MAX_LIMIT*60f) - timeToAdd;
            if (time_text)
            {
                time_text.text = ToTimerFormat(TimeLeft);
            }
            StartCoroutine("LimitLivesSession");

        }
    }

    /// <summary>
    /// Example: a 120-minute period with 3000 s left stores 4200 s elapsed.
    /// </summary>
    public void quitPressed()
	{
        if (freelive == 1)
		{
            isPause = true;
            StopCoroutine("LimitLivesSession");
            TimeDifference = (MAX_LIMIT*60f) - TimeLeft;
            PlayerPrefs.SetFloat("MAX_LIMIT", MAX_LIMIT);
            PlayerPrefs.SetFloat("LimitLivesTimeToAdd", TimeDifference);
            PlayerPrefs.SetString("TimeSpent_LimitLive", UnbiasedTime.Instance.Now().ToString());
		}
	}

    void SetTimeLimitLives()
    {
        PlayerPrefs.SetFloat("LimitLivesTimeToAdd", timeToAdd);
        PlayerPrefs.SetString("TimeSpent_LimitLive", UnbiasedTime.Instance.Now().ToString());
        PlayerPrefs.SetInt("FreeLive", freelive);
		PlayerPrefs.SetFloat("MAX_TIME", MAX_LIMIT);
    }

    public void RewardLimitLives(Notification receivedData)
    {
        ActiveLimitLives();
    }

    void ActiveAds()
    {
        if (limitlive_object)
        {
            limitlive_object.SetActive(false);
        }
        freelive = 0;
		PlayerPrefs.SetInt("FreeLive", 0);
		PlayerPrefs.SetFloat("MAX_LIMIT", 120f);
        PlayerPrefs.SetInt("LimitLivesTimeToAdd", 0);
    }

    /// <summary>
    /// A first reward starts 120 minutes from zero. A reward during a running period keeps the
    /// elapsed time and adds 120 minutes to the saved length. Example: with 3000 s left of 120
    /// minutes, elapsed is 4200, the length becomes 240 and TimeLeft is 14400 - 4200 = 10200 s.
    /// </summary>
    void ActiveLimitLives()
    {
        float timecache = 0f;
        if (freelive == 0)
        {
            Debug.Log("Add one time");
            timecache = 0f;
            MAX_LIMIT = 120f;
        }
        else
        {
            Debug.Log("Add double");
            timecache = (MAX_LIMIT*60f) - TimeLeft;
            MAX_LIMIT = PlayerPrefs.GetFloat("MAX_LIMIT", 120f)+120f;
            StopCoroutine("LimitLivesSession");
        }

        timeToAdd = 0;
        if (limitlive_object)
        {
            limitlive_object.SetActive(true);
        }
        isPause = false;
        freelive = 1;
        TimeLeft = (MAX_LIMIT*60f)-timecache;
        
        StartCoroutine("LimitLivesSession");
        PlayerPrefs.SetFloat("MAX_LIMIT", MAX_LIMIT);
        PlayerPrefs.SetInt("FreeLive", 1);
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss with two-digit parts; 3725 gives "01:02:05", and the int cast
    /// drops fractions.
    /// </summary>
    private string ToTimerFormat(float t)
    {
        int tn = (int)t;
        string formatedTime = string.Empty;
        hour_ = Mathf.FloorToInt(tn / 3600);
        min_ = Mathf.FloorToInt((tn % 3600) / 60);
        sec_ = Mathf.FloorToInt((tn % 3600) % 60);
        formatedTime += (hour_.ToString());
        if (formatedTime.Length < 2) formatedTime = "0" + formatedTime;

        formatedTime += ":";

        if (min_.ToString().Length < 2) formatedTime += "0";

        formatedTime += (min_.ToString());
        formatedTime += ":";

        if (sec_.ToString().Length < 2) formatedTime += "0";

        formatedTime += (sec_.ToString());

        return formatedTime;
    }

    /// <summary>
    /// Saves whenever the object is disabled, not only on app exit.
    /// </summary>
    void OnDisable()
    {
        quitPressed();
    }

    private void OnApplicationQuit()
    {
        quitPressed();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            hasfocus = true;
            pauseGame();
        }
    }

    /// <summary>
    /// With DataAssistant.overview set, any focus gain resumes and returns early. Other focus gains
    /// resume only after a pause, and losing focus without a pause saves.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {

        if (focus && !hasfocus)
        {
            if (DataAssistant.overview)
            {
                ResumeGame();
                return;
            }
        }

        if (hasfocus && focus)
        {
            ResumeGame();
        }

        if (!focus && !hasfocus)
            quitPressed();
    }
}
