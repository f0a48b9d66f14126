/*
 * Runs the cooldown that decides when the lucky wheel can be used again, grants a spin when the
 * day changes, and keeps its state in PlayerPrefs so the countdown survives app exits. Start waits
 * for ClassifyAssistant to supply the cooldown length. LoadData then restores the saved flags and
 * either resumes the FreeLuckySession countdown or frees the wheel. quitPressed and the pause and
 * focus handlers save the elapsed seconds with a timestamp, and CalculateTimeDifference adds the
 * time spent away when play resumes. canFreeLucky holds "yes" or "no", and setting isPause stops a
 * running session at its next tick.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class FreeCoinLuckyUtils : MonoBehaviour
{
	/// <summary>
	/// Cooldown length in minutes; wherever it is compared with TimeLeft it is multiplied by 60, so
	/// 480 gives 28800 seconds.
	/// </summary>
	[HideInInspector] public float MAX_TIME = 480f;//480mins
    /// <summary>
    /// Set in Awake to the instance that woke last; FreeCoinUI reads unable through it.
    /// </summary>
    public static FreeCoinLuckyUtils main;
    /// <summary>
    /// 1 when a daily spin has been granted; DeActiveLucky and Reset set it to 0. It is loaded from
    /// the "spin" key with a default of 1.
    /// </summary>
    public int spin = 1;
    /// <summary>
    /// "no" while the cooldown runs and "yes" when the wheel is free; it is compared as a string
    /// and saved under "canFreeLucky".
    /// </summary>
    public string canFreeLucky = "yes";
    /// <summary>
    /// Set by OnApplicationPause so that the next focus event resumes the countdown; ResumeGame
    /// clears it.
    /// </summary>
    bool wasPaused;

    /// <summary>
    /// Seconds of the cooldown already used, including time spent away; TimeLeft is MAX_TIME*60
    /// minus this.
    /// </summary>
    float timeToAdd = 0;
    DateTime currentDate;
    DateTime oldDate;
    float totalDifferenceInSeconds;
    float differencePlusRemainingTime;
    public float TimeDifference = 0;
    /// <summary>
    /// Stays true until LoadTimeForFreeLucky finishes, and FreeCoinUI refuses to open the wheel
    /// while it is true.
    /// </summary>
    public bool unable = true;
    /// <summary>
    /// When true, a running FreeLuckySession exits at its next check, so setting it stops the
    /// countdown without StopCoroutine.
    /// </summary>
    bool isPause = false;

	public float TimeLeft = 0;

    public GameObject warningIcon;
    public GameObject warningIconPopup;
    public GameObject luckyObject;

    private void Awake()
    {
        main = this;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine("LoadTimeForFreeLucky");
    }

    public void LoadTime()
    {
        timeToAdd = 0;
        StartCoroutine("LoadTimeForFreeLucky");
    }

    /// <summary>
    /// Polls every 0.1 s for up to 50 tries, about 5 seconds, until ClassifyAssistant reports a
    /// non-zero length. It then loads saved state and clears unable, and it carries on after the
    /// timeout as well.
    /// </summary>
    IEnumerator LoadTimeForFreeLucky()
    {
        int count = 0;
        while (ClassifyAssistant.main.timeToWatchSpin == 0)
        {
            yield return new WaitForSeconds(0.1F);
            count += 1;
            if (count >= 50)
            {
                break;
            }
        }
        yield return 0;

        // -1, or a 0 left by the timeout, keeps the current MAX_TIME; any other value replaces it.
        if (ClassifyAssistant.main.timeToWatchSpin > 0)
        {
            MAX_TIME = ClassifyAssistant.main.timeToWatchSpin;
        }

        if (TimeLeft > 0f)
        {
            // Stops a session left over from an earlier load before LoadData may start another, so
            // two countdowns don't both subtract from TimeLeft.
            StopCoroutine("FreeLuckySession");
        }

        LoadData();

        unable = false;
    }

	/// <summary>
	/// Lowers TimeLeft by 0.5 every half second while the wheel is locked. Reaching zero frees the
	/// wheel through ActiveFreeLucky. If the loop ends because canFreeLucky turned "yes",
	/// quitPressed saves the state instead. With MAX_TIME 480 a full cooldown is 57600 ticks.
	/// </summary>
	IEnumerator FreeLuckySession()
    {
        // The paths that have already freed the wheel set isPause, so a session started after them
        // returns at once.
        if (isPause)
            yield break;

		while (TimeLeft >= 0 && canFreeLucky == "no")
        {
            TimeLeft-= 0.5f;
			if (isPause)
                yield break;

			yield return new WaitForSeconds(0.5f);

            // This is checked after the wait, so the unlock happens on the tick that brought
            // TimeLeft to zero or below.
            if (TimeLeft <= 0)
            {
                timeToAdd = 0;
                canFreeLucky = "yes";
                ActiveFreeLucky();
                yield break;
            }
        }

        quitPressed();

        yield return 0;
    }

    /// <summary>
    /// Restores state from PlayerPrefs. With spin 0 and the wheel locked, it resumes the countdown
    /// with the time away added. With spin 0 and the wheel free, it checks for a new day's spin.
    /// With a spin already granted, it only hides the warning icons.
    /// </summary>
    private void LoadData()
    {
        spin = PlayerPrefs.GetInt("spin", 1);
        if (spin == 0)
        {
            canFreeLucky = PlayerPrefs.GetString("canFreeLucky", "yes");
            if (canFreeLucky == "no")
            {
                if (warningIcon)
                {
                    warningIcon.SetActive(false);
                }
                if (warningIconPopup)
                {
                    warningIconPopup.SetActive(false);
                }
                // Without a saved elapsed time there is nothing to resume, so no countdown starts.
                if (!PlayerPrefs.HasKey("FreeLuckyTimeToAdd"))
                {
                    timeToAdd = 0;
                }
                else if (PlayerPrefs.HasKey("FreeLuckyTimeToAdd"))
                {
                    CalculateTimeDifference();
                    // CalculateTimeDifference sets spin to 1 only when the day changed; otherwise
                    // the countdown resumes from the remaining seconds.
                    if (this.spin != 1)
                    {
                        // Example: MAX_TIME 480 with 10800 s elapsed leaves 28800 - 10800 = 18000
                        // s. If the wheel was freed above, isPause is true and the session returns
                        // at once.
                        TimeLeft = (MAX_TIME*60) - timeToAdd;
                        StartCoroutine("FreeLuckySession");
                    }
                    else
                        ActiveSpin();
                }
            }
            else
            {
                // This may grant the day's spin and set spin to 1, which the next check reads.
                GetFreeSpin();
                if (spin == 0)
                {
                    ActiveFreeLucky();
                }
                else
                {
                    if (luckyObject)
                    {
                        luckyObject.GetComponent<LuckyWheelUtils>().Initialize();
                    }
                }
            }
        }
        else
        {
            if (warningIcon)
            {
                warningIcon.SetActive(false);
            }
            if (warningIconPopup)
            {
                warningIconPopup.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Grants a spin when today's day-of-month differs from the one in the saved timestamp. With no
    /// timestamp saved, the default is now, so the days match and nothing is granted.
    /// DateTime.ToString writes the timestamp and Convert.ToDateTime parses it, both in the current
    /// culture.
    /// </summary>
    void GetFreeSpin()
    {
        currentDate = DateTime.Now;
        int currentDay = currentDate.Day;
         int oldDay = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_FreeLucky", DateTime.Now.ToString())).Day;
        if (currentDay != oldDay)
        {
            isPause = true;
            ActiveSpin();
            Debug.Log("ActiveSpin");
        }
    }

    /// <summary>
    /// Adds the seconds since the saved timestamp to the saved elapsed time. A different
    /// day-of-month grants the spin and clears the cooldown; on the same day, reaching MAX_TIME*60
    /// frees the wheel. Example: 3600 s saved plus 2 hours away gives 10800, below 28800, so
    /// isPause is cleared and the countdown can resume.
    /// </summary>
    void CalculateTimeDifference()
    {
        currentDate = DateTime.Now;
        oldDate = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_FreeLucky", DateTime.Now.ToString()));

        TimeSpan difference = currentDate.Subtract(oldDate);
        string diff = difference.ToString();

        // TotalDays times 86400 gives the whole gap in seconds as a float, fraction included.
        float totalSeconds = ((float)(currentDate - oldDate).TotalDays) * 24 * 3600;


        int oldDay = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_FreeLucky", DateTime.Now.ToString())).Day;
        int currentDay = currentDate.Day;

        string[] timeParts = diff.Split(':');

        float hours;
        hours = float.TryParse(timeParts[0], out hours) ? hours : 0f;

        float minutes;
        minutes = float.TryParse(timeParts[1], out minutes) ? minutes : 0f;

        float seconds;
        seconds = float.TryParse(timeParts[2], out seconds) ? seconds : 0f;

        totalDifferenceInSeconds = totalSeconds;

        // GetFloat returns 0 for a missing key, and then only the time away counts.
        differencePlusRemainingTime = PlayerPrefs.GetFloat("FreeLuckyTimeToAdd") + totalDifferenceInSeconds;

        timeToAdd = differencePlusRemainingTime;

        if (currentDay != oldDay)
        {
            isPause = true;         
            spin = 1;
            timeToAdd = 0;
            canFreeLucky = "yes";
            totalDifferenceInSeconds = 0;
            differencePlusRemainingTime = 0;
            ActiveSpin();
            Debug.Log("ActiveSpin");
        }
        else
        {
            if (timeToAdd >= (MAX_TIME*60f))
            {
                timeToAdd = 0;
                isPause = true;
                canFreeLucky = "yes";
                ActiveFreeLucky();
                totalDifferenceInSeconds = 0;
                differencePlusRemainingTime = 0;
                Debug.Log("Active watch video");
            }
            else
            {
                isPause = false;
            }
        }
    }

    /// <summary>
    /// Saves progress only while the wheel is locked. spin is written too, so LoadData sees the
    /// same value on the next run.
    /// </summary>
    public void pauseGame()
    {
        if (canFreeLucky == "no")
        {
            quitPressed();
            PlayerPrefs.SetInt("spin", spin);
        }
    }

    public void loadlevel()
    {
        quitPressed();
    }

    /// <summary>
    /// Recomputes the countdown after the app returns. If CalculateTimeDifference frees the wheel,
    /// canFreeLucky is "yes", so the new session skips its loop and only saves that state.
    /// </summary>
    public void ResumeGame()
    {
        wasPaused = false;
        if (canFreeLucky == "yes")
        {
            return;
        }
        if (PlayerPrefs.HasKey("TimeSpent_FreeLucky"))
        {
            CalculateTimeDifference();
            isPause = false;
            TimeLeft = (MAX_TIME*60f) - timeToAdd;
            StartCoroutine("FreeLuckySession");
        }
    }

    /// <summary>
    /// Marks the wheel as used and restarts the saved reference at now with zero elapsed;
    /// canFreeLucky is left as it is.
    /// </summary>
    public void Reset()
    {
        if (warningIcon)
        {
            warningIcon.SetActive(false);
        }
        if (warningIconPopup)
        {
            warningIconPopup.SetActive(false);
        }
        timeToAdd = 0;
        spin = 0;
        SetTimeFreeCoinLucky();
        isPause = false;
    }

    /// <summary>
    /// While the wheel is locked, stops the countdown and stores the elapsed seconds with the
    /// current time, which CalculateTimeDifference later measures from. Example: MAX_TIME 480 with
    /// 20000 s left stores 8800. canFreeLucky is saved in both cases.
    /// </summary>
    public void quitPressed()
    {
        if (canFreeLucky == "no")
        {
            isPause = true;
            StopCoroutine("FreeLuckySession");
            TimeDifference = (MAX_TIME*60f) - TimeLeft;
            PlayerPrefs.SetFloat("FreeLuckyTimeToAdd", TimeDifference);
            PlayerPrefs.SetString("TimeSpent_FreeLucky", DateTime.Now.ToString());
        }
        PlayerPrefs.SetString("canFreeLucky", canFreeLucky);
    }

    /// <summary>
    /// Writes zero elapsed and a fresh timestamp, so any later difference is measured from this
    /// call.
    /// </summary>
    void SetTimeFreeCoinLucky()
    {
        PlayerPrefs.SetFloat("FreeLuckyTimeToAdd", 0f);
        PlayerPrefs.SetString("TimeSpent_FreeLucky", DateTime.Now.ToString());
        PlayerPrefs.SetString("canFreeLucky", canFreeLucky);
        PlayerPrefs.SetInt("spin", spin);
    }

    public void WatchVideoAdsSuccess()
    {
    }

    public void ActiveFreeLucky()
    {
        ActiveFreeLuckyNone();
        if (luckyObject)
        {
            luckyObject.GetComponent<LuckyWheelUtils>().Initialize();
        }
    }

    /// <summary>
    /// Shows the icons, marks the wheel free, stops any session through isPause and saves with a
    /// fresh timestamp.
    /// </summary>
    public void ActiveFreeLuckyNone()
    {
        if (warningIcon)
        {
            warningIcon.SetActive(true);
        }
        if (warningIconPopup)
        {
            warningIconPopup.SetActive(true);
        }
        canFreeLucky = "yes";
        isPause = true;

        SetTimeFreeCoinLucky();
    }

    /// <summary>
    /// Adds one spin through FieldData, marks the wheel free and calls Initialize on the wheel.
    /// Only canFreeLucky is written to PlayerPrefs here, not spin.
    /// </summary>
    public void ActiveSpin()
    {
        if (warningIcon)
        {
            warningIcon.SetActive(true);
        }
        if (warningIconPopup)
        {
            warningIconPopup.SetActive(true);
        }
        canFreeLucky = "yes";
        spin = 1;
        timeToAdd = 0;
        FieldData.main.AddSpin(spin);
        if (luckyObject)
        {
            luckyObject.GetComponent<LuckyWheelUtils>().Initialize();
        }
        PlayerPrefs.SetString("canFreeLucky", canFreeLucky);
    }

    /// <summary>
    /// Starts a full cooldown after the wheel is used and saves spin 0 with a fresh timestamp. With
    /// MAX_TIME 0 there is no cooldown, so the wheel stays free and the icons are shown.
    /// </summary>
    public void DeActiveLucky()
    {
        print("MAX_TIME" + MAX_TIME);
        if (MAX_TIME != 0)
        {
            canFreeLucky = "no";
            timeToAdd = 0;
            spin = 0;
            isPause = false;
            TimeLeft = MAX_TIME * 60f;
            SetTimeFreeCoinLucky();
            StartCoroutine("FreeLuckySession");
        }
        else
        {
            if (warningIcon)
            {
                warningIcon.SetActive(true);
            }
            if (warningIconPopup)
            {
                warningIconPopup.SetActive(true);
            }
            canFreeLucky = "yes";
        }

        if (luckyObject)
        {
            luckyObject.GetComponent<LuckyWheelUtils>().Initialize();
        }
    }

    void OnDisable()
    {
    }

    private void OnApplicationQuit()
    {
        quitPressed();
    }

    /// <summary>
    /// Only the pause side is handled here; OnApplicationFocus does the resuming and checks
    /// wasPaused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            wasPaused = true;
            pauseGame();
        }
    }

    /// <summary>
    /// wasPaused is set by OnApplicationPause, so a pause followed by focus always resumes; losing
    /// focus without a pause saves the state.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus && !wasPaused)
        {
            if (DataAssistant.overview)
            {
                ResumeGame();
                print("overview");
            }
        }

        if (wasPaused && focus)
        {
            ResumeGame();
        }

        if (!focus && !wasPaused)
            quitPressed();
    }
}
