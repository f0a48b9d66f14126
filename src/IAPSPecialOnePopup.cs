/*
 * Drives a one-hour countdown on a special-offer popup and carries the elapsed time across
 * sessions through PlayerPrefs. On enable, LoadData adds the stored elapsed seconds ("XTimeToAdd")
 * to the wall-clock gap since the stored timestamp ("TimeSpent_X"), sets TimeLeft to 3600 minus
 * that, and starts the SpecialOfferSession coroutine, which ticks every half second. quitPressed,
 * reached from disable, pause and focus loss, stops the coroutine and saves the elapsed seconds
 * with a fresh timestamp; ResumeGame recomputes and restarts. When the hour runs out, CloseTime
 * zeroes the stored elapsed time so the next count starts from a full hour.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class IAPSPecialOnePopup : MonoBehaviour
{
    public const float MAX_X = 60f;
    public GameObject junior_object;
    Text timeText;

    /// <summary>
    /// Seconds of the hour already used, as computed by CalculateTimeDifference.
    /// </summary>
    private float timeToAdd;
    /// <summary>
    /// Seconds remaining, counting down from at most 3600.
    /// </summary>
    private float TimeLeft;
    private float TimeDifference;

    public GameObject timeObject;

    /// <summary>
    /// Set to make the running coroutine end at its next check.
    /// </summary>
    bool isPause;

    DateTime currentDate;
    float totalDifferenceInSeconds;
    float differencePlusRemainingTime;
    /// <summary>
    /// True from an application pause until ResumeGame, so the next focus gain knows to resume.
    /// </summary>
    bool hasfocus;

    float hour_;
    float min_;
    float sec_;

    void Awake()
    {
        timeText = timeObject.GetComponentInChildren<Text>();
        if (CC_Interface.Current.SaleState)
        {
            var propo_sale = (int)CC_Interface.Current.propo_sale;
            // Integer arithmetic truncates: propo_sale 20 gives 210*120/100 = 252, and propo_sale
            // 5 gives 22050/100 = 220.
            junior_object.GetComponent<Text>().text = (210 * (100 + propo_sale) / 100).ToString("N0");
        }
    }

    void OnEnable()
    {
        timeObject.SetActive(true);
        LoadData();
    }

    private void Start()
    {
        if (LoadingScene.CURRENT_SCENE == "Game")
        {
            PlayerPrefs.SetInt("junior", 1);
            ClassifyAssistant.main.UpdateAppearPack();
            ClassifyAssistant.main.ConvertUser();
        }
    }

    private void Update()
    {

    }

    IEnumerator SpecialOfferSession()
    {
        // Replaced by the formatted time on the first loop pass unless already paused.
        timeText.text = "01:59:59";
        if (isPause)
        {
            yield break;
        }
        else
        {
            while (TimeLeft >= 0)
            {


                // Decrementing by 0.5 and then waiting 0.5 s keeps TimeLeft roughly in step with
                // real seconds.
                TimeLeft -= 0.5f;
                timeText.text = ToTimerFormat(TimeLeft);
                if (isPause)
                {
                    yield break;
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);

                    if (TimeLeft <= 0)
                    {
                        timeToAdd = 0;
                        CloseTime();
                        yield break;
                    }
                }


            }
        }

        // Reached only if the loop exits without the inner break, for example when TimeLeft starts
        // below zero.
        CloseTime();
        quitPressed();
        yield return 0;
    }

    void CloseTime()
    {
        // Stores zero elapsed time stamped now, so a later quitPressed saves 3600 - 3600 = 0 and
        // the next load starts a full hour.
        TimeLeft = 3600;
        PlayerPrefs.SetFloat("XTimeToAdd", 0);
        PlayerPrefs.SetString("TimeSpent_X", UnbiasedTime.Instance.Now().ToString());
        timeObject.SetActive(false);
    }

    public void quitPressed()
    {
        isPause = true;
        StopCoroutine("SpecialOfferSession");
        // Elapsed seconds this hour; TimeLeft 3000 saves 600.
        TimeDifference = 3600 - TimeLeft;
        PlayerPrefs.SetFloat("XTimeToAdd", TimeDifference);
        // Written with DateTime.ToString in the current culture and read back by
        // Convert.ToDateTime in CalculateTimeDifference.
        PlayerPrefs.SetString("TimeSpent_X", UnbiasedTime.Instance.Now().ToString());
    }

    void LoadData()
    {
        if (!PlayerPrefs.HasKey("XTimeToAdd"))
        {
            timeToAdd = 0;
        }
        isPause = false;


        CalculateTimeDifference();

        TimeLeft = 3600 - timeToAdd;
        // Started by name so that StopCoroutine("SpecialOfferSession") can stop it, since the string form
        // only stops coroutines started by string.
        StartCoroutine("SpecialOfferSession");
    }

    private void CalculateTimeDifference()
    {
        currentDate = UnbiasedTime.Instance.Now();
        // With no stored timestamp the gap defaults to roughly zero.
        string oldDateString = PlayerPrefs.GetString("TimeSpent_X", UnbiasedTime.Instance.Now().ToString());
        DateTime oldDate = Convert.ToDateTime(oldDateString);
        print("oldDate: " + oldDate);

        TimeSpan difference = currentDate.Subtract(oldDate);
        print("Difference: " + difference);



        string differenceString = difference.ToString();
        // TimeSpan text is "hh:mm:ss" with optional fraction, so 1 h 5 m 30.5 s gives "01", "05",
        // "30.5000000", totalling 3600 + 300 + 30.5 = 3930.5 seconds; any part that fails to parse
        // counts as 0.
        string[] subDiff = differenceString.Split(":"[0]);
        float hourInSec;
        if (float.TryParse(subDiff[0], out hourInSec))
        {
            hourInSec = float.Parse(subDiff[0]);
        }
        else
        {
            hourInSec = 0;
        }
        var hoursInSec = hourInSec * 3600;

        float minsInSec;
        if (float.TryParse(subDiff[1], out minsInSec))
        {
            minsInSec = float.Parse(subDiff[1]);
        }
        else
        {
            minsInSec = 0;
        }


        minsInSec = minsInSec * 60;
        Debug.Log("minsInSec----------> " + minsInSec);

        float secsInSec;
        // Seconds carry a fraction with a '.' separator, hence the invariant culture here.
        if (float.TryParse(subDiff[2], NumberStyles.Float, CultureInfo.InvariantCulture, out secsInSec))
        {
            secsInSec = float.Parse(subDiff[2], CultureInfo.InvariantCulture);
        }
        else
        {
            secsInSec = 0;
        }

        Debug.Log("secsInSec----------> " + subDiff[2]);

        totalDifferenceInSeconds = hoursInSec + minsInSec + secsInSec;


        // Stored 600 plus a 1200-second gap gives 1800, so LoadData leaves TimeLeft at 1800.
        differencePlusRemainingTime = PlayerPrefs.GetFloat("XTimeToAdd") + totalDifferenceInSeconds;
        timeToAdd = differencePlusRemainingTime;
        // Once the hour is used up, elapsed time resets to 0 and the caller then sets TimeLeft
        // back to a full 3600.
        if (timeToAdd >= 3600)
        {
            timeToAdd = 0;
            CloseTime();

        }
    }

    private void Close_Popup()
    {
        // Resets IAPSpecialOne's static state unless number is 1.
        if (IAPSpecialOne.number != 1)
        {
            IAPSpecialOne.number = -1;
            IAPSpecialOne.levelLose = 0;
        }
    }

    public void OK_Click()
    {
        Close_Popup();
        // In the Game scene only this popup is hidden and the flag set true; elsewhere the flag is
        // cleared, "HideButton" is posted and every panel is hidden.
        if (LoadingScene.CURRENT_SCENE == "Game")
        {
            UIServer.main.HideIAPSpecialOnePopup();
            MenuAssistant.isShowIAPSpecial = true;
        }
        else
        {
            MenuAssistant.isShowIAPSpecial = false;
            NotificationCenter.DefaultCenter.PostNotification(this, "HideButton");
            UIServer.main.HideAll();
        }
    }
    public void OK_Buy()
    {

        Close_Popup();
        if (LoadingScene.CURRENT_SCENE == "Game")
        {
            UIServer.main.HideIAPSpecialOnePopup();
            MenuAssistant.isShowIAPSpecial = true;
        }
        else
        {
            MenuAssistant.isShowIAPSpecial = false;
            NotificationCenter.DefaultCenter.PostNotification(this, "HideButton");
            UIServer.main.HideAll();
        }
    }

    /// <summary>
    /// Same as OK_Click but posts no "HideButton" notification outside the Game scene.
    /// </summary>
    public void Cancel_Click()
    {
        if (IAPSpecialOne.number != 1)
        {
            IAPSpecialOne.number = -1;
            IAPSpecialOne.levelLose = 0;
        }
        if (LoadingScene.CURRENT_SCENE == "Game")
        {
            UIServer.main.HideIAPSpecialOnePopup();
            MenuAssistant.isShowIAPSpecial = true;
        }
        else
        {
            MenuAssistant.isShowIAPSpecial = false;
            UIServer.main.HideAll();
        }
    }

    void OnDisable()
    {
        // Saves progress whenever the popup is hidden.
        quitPressed();
    }

    public void ResumeGame()
    {
        hasfocus = false;
        Debug.LogWarning("Resume game");
        // Resumes only if a timestamp was saved earlier.
        if (PlayerPrefs.HasKey("TimeSpent_X"))
        {

            CalculateTimeDifference();
            isPause = false;
            TimeLeft = 3600 - timeToAdd;
            StartCoroutine("SpecialOfferSession");

        }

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
    /// Ends the coroutine at its next check and saves elapsed time.
    /// </summary>
    public void pauseGame()
    {
        isPause = true;
        quitPressed();
    }

    void OnApplicationFocus(bool focus)
    {
        // Gaining focus without a prior pause resumes only when DataAssistant.overview is set;
        // losing focus without a pause saves progress.
        if (focus && !hasfocus)
        {
            if (DataAssistant.overview)
            {
                ResumeGame();
                print("overview");
            }
        }
        if (hasfocus && focus)
        {

            ResumeGame();
        }
        if (!focus && !hasfocus)
        {
            Debug.Log("unfocus");
            quitPressed();
        }
    }

    string ToTimerFormat(float t)
    {
        // Truncates to whole seconds: 3599.5 becomes 3599, giving 0 h, 59 m, 59 s and "00:59:59".
        int seconds = (int)t;
        string timerFormating = string.Empty;

        hour_ = Mathf.FloorToInt(seconds / 3600);
        min_ = Mathf.FloorToInt((seconds % 3600) / 60);
        sec_ = Mathf.FloorToInt((seconds % 3600) % 60);

        timerFormating += hour_.ToString();
        if (timerFormating.Length < 2)
        {
            timerFormating = "0" + timerFormating;
        }
        timerFormating += ":";

        if (min_.ToString().Length < 2)
        {
            timerFormating += "0";
        }
        timerFormating += min_.ToString();
        timerFormating += ":";

        if (sec_.ToString().Length < 2)
        {
            timerFormating += "0";
        }

        timerFormating += sec_.ToString();
        return timerFormating;

    }
}
