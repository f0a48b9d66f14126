/*
 * Starts at "0", then on each "updateScore" notification shows the session's score and plays the
 * "BubbleScore" animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour {

	Text label;

	int target;
	int current;

	public float updateSpeed = 1.0f;

	// Use this for initialization
	void Awake () {
		label = GetComponent<Text>();
		NotificationCenter.DefaultCenter.AddObserver(this,"updateScore");
	}

	void Start(){

		label.text = "0";

	}

	public void updateScore(){

		label.text = SessionAssistant.main.score.ToString();
		GetComponent<Animation>().Play("BubbleScore");

	}
}
