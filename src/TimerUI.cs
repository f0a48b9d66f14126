/*
 * Displays the remaining session time in whole seconds and plays a warning sound once a second
 * while under ten. It observes updateTimer and updateByBooster; both play the BubbleScore
 * animation, and updateByBooster also starts another warning coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
public class TimerUI : MonoBehaviour {
	
	Text label;
	float min;
	float sec;
	void Awake () {
		label = GetComponent<Text>();
		NotificationCenter.DefaultCenter.AddObserver(this, "updateTimer");
        NotificationCenter.DefaultCenter.AddObserver(this, "updateByBooster");
	}

    void Start()
    {
       StartCoroutine(TimerRoutine());
    }
	
	void OnDisable () {
	}

	public void updateTimer()
	{
        GetComponent<Animation>().Play("BubbleScore");
	}

    public void updateByBooster()
    {
        GetComponent<Animation>().Play("BubbleScore");
        StartCoroutine(TimerRoutine());
    }

	void Update () {
        if (SessionAssistant.main.isPlaying && SessionAssistant.main.timeLeft >= 0.0f)
        {
            label.text = ToTimerFormat(Mathf.Max(0, SessionAssistant.main.timeLeft));
        }
	}
    IEnumerator TimerRoutine()
    {
        // Waits one frame before the first read of timeLeft.
        yield return 0;

        // The loop stops once timeLeft is 1 or less; the check after each one-second wait plays
        // the warning only below 10.
        while (SessionAssistant.main.timeLeft > 1.0f)
        {
            yield return new WaitForSeconds(1.0f);
            if (SessionAssistant.main.timeLeft < 10.0f)
            {
                AudioAssistant.Shot("TimeWarrning");
            }

        }

    }

	string ToTimerFormat(float t)
	{
		string timerString = string.Empty;

		// Floors the value, so 9.7 seconds shows as "9".
		timerString += Mathf.FloorToInt(t).ToString();
        
		return timerString;
	}
}
