/*
 * Shows FreeCoinLuckyUtils.main.TimeLeft on the attached Text every frame as
 * hours:minutes:seconds, dropping fractions of a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyCountDownTime : MonoBehaviour {
	private Text label;
	private int min_;
	private int sec_;
	private int hour_;
	// Use this for initialization
	void Start () {
		label = GetComponent<Text> ();
	}
	// Update is called once per frame
	void Update () {
		label.text =ToTimerFormat(FreeCoinLuckyUtils.main.TimeLeft);
	}
	private string ToTimerFormat(float t)
	{
		int seconds = (int)t;

		string tm = string.Empty;

		// Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as "01:02:05"; hours
		// above 99 keep all their digits.
		hour_ = Mathf.FloorToInt (seconds / 3600);

		min_ = Mathf.FloorToInt(seconds % 3600 / 60);

		sec_ = Mathf.FloorToInt(seconds % 3600 % 60);

		tm += hour_.ToString();
		if(tm.Length < 2)
		{
			tm = "0" + tm;
		}
		tm += ":";

		if (min_.ToString ().Length < 2) {
			tm+="0";
		}
		tm+= min_.ToString();
		tm+=":";
		if (sec_.ToString().Length < 2) {
			tm+="0";
		}
		 tm += sec_.ToString();


		return tm;

	}
}
