/*
 * Tracks one free life that becomes available again a day after it is taken. DeactiveFreeLive
 * marks it taken and saves an UnbiasedTime timestamp. LoadData, run from Awake, frees the life
 * once a full day has passed since then. The "yes"/"no" flag is written to PlayerPrefs on disable,
 * on pause and on quit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class FreeLiveUtils : MonoBehaviour
{
    public string canFreeLive = "yes";
    DateTime currentDate;
    DateTime oldDate;
    float differencePlusRemainingTime;

    private void Awake()
    {
        LoadData();
    }

    private void LoadData()
    {
        canFreeLive = PlayerPrefs.GetString("canFreeLive", "yes");
        if (canFreeLive == "no")
        {
            if (PlayerPrefs.HasKey("TimeSpent_FreeLive"))
            {
                CalculateTimeDifference();
            }
        }
        else
        {
            ActiveFreeLive();
        }
    }

    /// <summary>
    /// Compares against the time the life was taken, so the day counts from then and not from the
    /// last quit.
    /// </summary>
    void CalculateTimeDifference()
    {
        currentDate = UnbiasedTime.Instance.Now();
        oldDate = Convert.ToDateTime(PlayerPrefs.GetString("TimeSpent_FreeLive", UnbiasedTime.Instance.Now().ToString()));

        // The gap is counted in days as a float: 23 hours gives about 0.96, so the life stays
        // taken, while 24 hours or more frees it.
        float total_days = ((float)(currentDate - oldDate).TotalDays);
        if (total_days >= 1)
        {
            canFreeLive = "yes";
            ActiveFreeLive();
        }
    }

    public void quitPressed()
    {
        // The timestamp is written only when none exists, so one saved by DeactiveFreeLive is not
        // moved forward.
        if (canFreeLive == "no" && !PlayerPrefs.HasKey("TimeSpent_FreeLive"))
        {
            PlayerPrefs.SetString("TimeSpent_FreeLive", UnbiasedTime.Instance.Now().ToString());
        }
        PlayerPrefs.SetString("canFreeLive", canFreeLive);
    }

    private void SetTimeFreeLive()
    {
        PlayerPrefs.SetString("TimeSpent_FreeLive", UnbiasedTime.Instance.Now().ToString());
        PlayerPrefs.SetString("canFreeLive", canFreeLive);
    }

    public void WatchVideoAdsSuccess()
    {
    }

    public void ActiveFreeLive()
    {
        canFreeLive = "yes";
        PlayerPrefs.SetString("canFreeLive", canFreeLive);
    }

    public void DeactiveFreeLive()
    {
        canFreeLive = "no";
        SetTimeFreeLive();
    }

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
            quitPressed();
        }
    }

    void OnApplicationFocus(bool focus)
    {

    }
}
