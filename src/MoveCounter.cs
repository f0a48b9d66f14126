/*
 * Shows the level's starting move count at Start, then the session's movesCount with a
 * "BubbleScore" animation whenever an "updateMove" notification arrives.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MoveCounter : MonoBehaviour {

	Text label;

	void Awake(){
		label = GetComponent<Text>();
		NotificationCenter.DefaultCenter.AddObserver(this, "updateMove");
	}

	void Start(){

		label.text = DataAssistant.main.levelProfile.moveCount.ToString();
		
	}

	void updateMove(Notification receivedData){

		label.text = SessionAssistant.main.movesCount.ToString();
		GetComponent<Animation>().Play("BubbleScore");
		
	}
}
