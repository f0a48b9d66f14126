/*
 * Shows the life count and the time until the next life from LivesUtil, refreshed every frame. At
 * 5 or more lives the count shows "5" and both timer texts show "MAX".
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesUI : MonoBehaviour
{
    public Text lifeText;
    public Text timeText;
    public Text hideText;

    private int min_;
    private int sec_;

    // Use this for initialization
    void Start()
    {
        if (LivesUtil.LifeCounter >= 5)
        {
            lifeText.text = "5";

            timeText.text = "MAX";
            hideText.text = "MAX";
        }
        else
        {
            lifeText.text = LivesUtil.LifeCounter.ToString();

            timeText.text = ToTimerFormat(LivesUtil.main.TimeLeft);
            hideText.text = timeText.text;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (LivesUtil.LifeCounter >= 5)
        {
            lifeText.text = "5";

            timeText.text = "MAX";
            hideText.text = "MAX";
        }
        else
        {
            lifeText.text = LivesUtil.LifeCounter.ToString();

            timeText.text = ToTimerFormat(LivesUtil.main.TimeLeft);
            hideText.text = timeText.text;
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss with no hours part, so 3725 gives "62:05"; fractions are dropped.
    /// </summary>
    private string ToTimerFormat(float t)
    {
        int seconds = (int)t;
        string formatedTime = string.Empty;

        min_ = Mathf.FloorToInt(seconds /60);
        sec_ = Mathf.FloorToInt(seconds % 60);

        formatedTime += (min_.ToString());
        if (formatedTime.Length < 2) formatedTime = "0" + formatedTime;

        formatedTime += ":";

        if (sec_.ToString().Length < 2) formatedTime += "0";

        formatedTime += (sec_.ToString());

        return formatedTime;
    }
}
