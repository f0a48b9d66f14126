/*
 * Copies the next-life timer from LivesUtil into a single text every frame, and shows "MAX" at 5
 * or more lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesUI1 : MonoBehaviour
{
    public Text hideText;
    
    private int min_;
    private int sec_;

    // Use this for initialization
    void Start()
    {
        if (LivesUtil.LifeCounter >= 5)
        {
            hideText.text = "MAX";
        }
        else
        {
            hideText.text = ToTimerFormat(LivesUtil.main.TimeLeft);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (LivesUtil.LifeCounter >= 5)
        {
            hideText.text = "MAX";
        }
        else
        {
            hideText.text = ToTimerFormat(LivesUtil.main.TimeLeft);
        }
    }

    /// <summary>
    /// Uses the same mm:ss format as LivesUI; 59.9 seconds truncates to "00:59".
    /// </summary>
    private string ToTimerFormat(float t)
    {
        int seconds = (int)t;
        string formatedTime = string.Empty;

        min_ = Mathf.FloorToInt(seconds / 60);
        sec_ = Mathf.FloorToInt(seconds % 60);

        formatedTime += (min_.ToString());
        if (formatedTime.Length < 2) formatedTime = "0" + formatedTime;

        formatedTime += ":";

        if (sec_.ToString().Length < 2) formatedTime += "0";

        formatedTime += (sec_.ToString());

        return formatedTime;
    }
}
