/*
 * Shows the session's penguine count, writing it once 0.3 s after Start and again on each Tick; at
 * zero, Tick hides this object's parent and shows ticker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PenguineUI : MonoBehaviour {

	Text penguineText;

	public GameObject ticker;

	void Awake(){
		penguineText = GetComponent<Text>();

		// Tick is subscribed only when the level has a positive penguineAge.
		if(DataAssistant.main.levelProfile.penguineAge > 0){
			NotificationCenter.DefaultCenter.AddObserver (this,"Tick");
		}
	}
	IEnumerator Start () {

		yield return new WaitForSeconds (0.3f);
		
		penguineText.text = SessionAssistant.main.penguine.ToString ();

		yield break;
	}


	public void Tick () {

		if (SessionAssistant.main.penguine == 0) {
			if (ticker) {
				ticker.SetActive (true);
			}
			transform.parent.gameObject.SetActive (false);
		} else {
			
			penguineText.text = SessionAssistant.main.penguine.ToString ();
			
		}
	}
}
