/*
 * Runs a 24-hour cooldown between daily gifts and keeps it across sessions in PlayerPrefs. The
 * ready flag is the string canGift, "yes" or "no", saved under "canGift". While it is "no", the
 * elapsed part of the cooldown is saved under "GiftTimeToAdd" with an UnbiasedTime timestamp under
 * "TimeSpent_Gift". On load or resume, CalculateTimeDifference adds the time away to the saved
 * elapsed seconds, DailyGiftSession counts the rest down, and quitPressed turns what remains back
 * into elapsed seconds on pause, focus loss or quit. ActiveDailyGift and SetWaitDailyGift switch
 * between the ready and waiting views.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;


public class DailyGift : MonoBehaviour
{
    /// <summary>
    /// Cooldown length in minutes; 1440 × 60 equals the 86400 seconds that the 24*60*60 expressions
    /// below use.
    /// </summary>
    public const float MAX_TIME_GIFT = 1440;
    /// <summary>
    /// Set in Awake, and DailyGiftUtil reaches this instance through it; a later instance's Awake
    /// replaces it.
    /// </summary>
    public static DailyGift main;
    public GameObject b23;
    public GameObject playObject;
    public GameObject timeObject;
    public string canGift = "yes";
    private bool wasPaused = false;
    private Text timeText;
    private float timeToAdd;
    private DateTime currentDate;
    private DateTime oldDate;
    private float totalDifferenceInSeconds;
    private float differencePlusRemainingTime;
    public float TimeDifference;
    public float TimeLeft;
    private int min_;
    private int sec_;
    private int hour_;
    private bool isPause;

    void Awake()
    {
        main = this;
    }

    // Use this for initialization
    void Start()
    {
        timeText = timeObject.GetComponentInChildren<Text>();
        LoadData();
        // Registers for the "BuyDailyGift" notification; BuyDailyGift below takes the Notification
        // that comes with it.
        NotificationCenter.DefaultCenter.AddObserver(this, "BuyDailyGift");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Takes half a second off TimeLeft every half second. Reaching zero makes the gift ready,
    /// while any other exit from the loop, such as canGift turning "yes", saves through
    /// quitPressed. It is started and stopped by name so that StopCoroutine("DailyGiftSession") can
    /// end it.
    /// </summary>
    private IEnumerator DailyGiftSession()
    {
        if (isPause)
            yield break;

        while (TimeLeft >= 0 && canGift == "no")
        {
            TimeLeft -= 0.5f;
            if (isPause)
                yield break;
            yield return new WaitForSeconds(0.5f);
            if (TimeLeft <= 0)
            {
                timeToAdd = 0;
                canGift = "yes";
                ActiveDailyGift();
                yield break;
            }
        }
        quitPressed();
        yield return 0;
    }

    private void LoadData()
    {
        // An unset key counts as ready.
        canGift = PlayerPrefs.GetString("canGift", "yes");
        // Owning a Gift booster overrides a stored cooldown: the play button shows and the
        // countdown below is skipped.
        int itemGift = FieldData.main.getBooster(ConstantObj.Gift);
        if (itemGift > 0)
        {
            b23.SetActive(false);
            timeObject.SetActive(false);
            playObject.SetActive(true);
            canGift = "yes";
            timeToAdd = 0;
        }
        
        if (canGift == "no")
        {
            // If the state is waiting but no elapsed time is saved, the countdown stays stopped
            // until ResumeGame or SetWaitDailyGift starts it.
            if (!PlayerPrefs.HasKey("GiftTimeToAdd"))
            {
               timeToAdd = 0;
            }
            else if (PlayerPrefs.HasKey("GiftTimeToAdd"))
            {
                CalculateTimeDifference();
                // Example: 3600 s saved plus 7200 s away gives timeToAdd 10800 and TimeLeft 75600.
                // If CalculateTimeDifference found the wait over, canGift is already "yes", so the
                // coroutine fails its loop test and only saves.
                TimeLeft = (24*60*60) - timeToAdd;
                StartCoroutine("DailyGiftSession");
            }

        }
    }

    /// <summary>
    /// Picks the view when the popup opens; the waiting view does not restart the countdown.
    /// </summary>
    public void InitializePopup()
    {
        if (canGift == "yes")
        {
            ActiveDailyGift();
        }
        else
        {
            SetBeginDailyGift();
        }
    }

    private void CalculateTimeDifference()
    {
        currentDate = UnbiasedTime.Instance.Now();
    
        // A missing timestamp defaults to now, which makes the gap zero. The value is written with
        // DateTime.ToString and read back with Convert.ToDateTime, both under the current culture.
        DateTime oldDate = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_Gift", UnbiasedTime.Instance.Now().ToString()));
        print("oldDate: " + oldDate);

        TimeSpan Difference = currentDate.Subtract(oldDate);
        print("Difference: " + Difference);
        // Turns the gap into seconds: TotalDays × 86400000 gives milliseconds, and the next line
        // divides by 1000, so a gap of 1.5 days becomes 129600 seconds.
        double daysAsMilSeconds = (currentDate - oldDate).TotalDays * 24 * 3600 * 1000;
        float daysAsSeconds = (float)daysAsMilSeconds / 1000;

        string timeString = Difference.ToString();

        string[] timeParts = timeString.Split(":"[0]);
        float hours;
        hours = float.TryParse(timeParts[0], out hours) ? hours : 0.0f;
        float minutes;
        minutes = float.TryParse(timeParts[1], out minutes) ? minutes : 0.0f;
        float seconds;
        seconds = float.TryParse(timeParts[2], out seconds) ? seconds : 0.0f;

        totalDifferenceInSeconds = daysAsSeconds;

        differencePlusRemainingTime = PlayerPrefs.GetFloat("GiftTimeToAdd") + totalDifferenceInSeconds;

        timeToAdd = differencePlusRemainingTime;
        // Once saved time plus time away reaches 86400 seconds the wait is over, and the ready
        // state is saved at once.
        if (timeToAdd >= MAX_TIME_GIFT * 60)
        {
            timeToAdd = 0;
            canGift = "yes";
            SetTimeDailyGift();
        }
    }

    public void pauseGame()
    {
        if (canGift == "no")
        {
            isPause = true;
            quitPressed();
        }
    }

    public void loadlevel()
    {
        quitPressed();
    }

    public void ResumeGame()
    {
        wasPaused = false;
        Debug.LogWarning("Resume game");
        if (canGift == "yes")
            return;

        // Without a saved timestamp the countdown is not restarted.
        if (PlayerPrefs.HasKey("TimeSpent_Gift"))
        {
            CalculateTimeDifference();
            isPause = false;
            TimeLeft = (24*60*60) - timeToAdd;
            StartCoroutine("DailyGiftSession");
        }
    }

    public void quitPressed()
    {
        if (canGift == "no")
        {
            isPause = true;
            StopCoroutine("DailyGiftSession");
            // Saves elapsed time, not remaining time. Example: a TimeLeft of 80000 saves 6400 with
            // a timestamp of now, so the next CalculateTimeDifference adds only the time since
            // this call.
            TimeDifference = (24*60*60) - TimeLeft;
            PlayerPrefs.SetFloat("GiftTimeToAdd", TimeDifference);
            PlayerPrefs.SetString("TimeSpent_Gift", UnbiasedTime.Instance.Now().ToString());
        }
        // Runs in both states, so a ready gift is saved as well.
        PlayerPrefs.SetString("canGift", canGift);
    }

    private void SetTimeDailyGift()
    {
        PlayerPrefs.SetFloat("GiftTimeToAdd", timeToAdd);
        PlayerPrefs.SetString("TimeSpent_Gift", UnbiasedTime.Instance.Now().ToString());
        PlayerPrefs.SetString("canGift", canGift);
    }

    public void BuyDailyGift(Notification receivedData)
    {
        ActiveDailyGift();
    }

    /// <summary>
    /// Starts a fresh 24-hour wait from now. ShowUIReward calls this after a reward when no Gift
    /// booster remains.
    /// </summary>
    public void SetWaitDailyGift()
    {
        timeToAdd = 0; 
        canGift = "no";
        SetTimeDailyGift();
        isPause = false;
        TimeLeft = (24*60*60) - timeToAdd;
        StartCoroutine("DailyGiftSession");


        playObject.SetActive(false);
        b23.SetActive(true);
        timeObject.SetActive(true);
    }

    public void SetBeginDailyGift()
    {
        playObject.SetActive(false);
        b23.SetActive(true);
        timeObject.SetActive(true);
    }

    public void ActiveDailyGift()
    {
        canGift = "yes";
        timeToAdd = 0;
        isPause = false;
        // Stops any running countdown; the saved wait is then overwritten with zero elapsed time
        // and the ready flag.
        StopCoroutine("DailyGiftSession");
        SetTimeDailyGift();

        b23.SetActive(false);
        timeObject.SetActive(false);
        playObject.SetActive(true);
        playObject.GetComponent<Button>().interactable = true;
    }

    void OnApplicationQuit()
    {
        quitPressed();
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Only the pausing edge is handled here. Resuming is driven from OnApplicationFocus through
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
    /// Regaining focus after a pause resumes the countdown. Regaining it without a pause resumes
    /// only when DataAssistant.overview is set. Losing focus without a pause saves the state
    /// through quitPressed.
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
            Debug.Log("unfocus");
            quitPressed();
        }
    }
}
