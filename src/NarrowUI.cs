/*
 * Shows the field's narrowNumber in a Text under parent; at zero, Tick hides parent and shows
 * ticker instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NarrowUI : MonoBehaviour {

	Text narrowText;
	public GameObject ticker;
	public GameObject parent;

	void Awake(){
		narrowText = parent.GetComponentInChildren<Text>();

		// Tick notifications are subscribed only for levels with a positive narrowAge, but
		// OnEnable still calls Tick directly on every enable.
		if(DataAssistant.main.levelProfile.narrowAge > 0){
			NotificationCenter.DefaultCenter.AddObserver (this,"Tick");
		}
	}

	void OnEnable(){

		Tick ();

	}


	IEnumerator Start () {

		// Writes the count once after 0.3 s, apart from any Tick.
		yield return new WaitForSeconds (0.3f);

		narrowText.text = FieldAssistant.main.field.narrowNumber.ToString ();

		yield break;
	}


	public void Tick () {

		if (FieldAssistant.main.field.narrowNumber == 0) {
			if (ticker) {
				ticker.SetActive (true);
			}
			parent.SetActive (false);
		} else {
						
			parent.SetActive (true);
			
			if (ticker) {
				ticker.SetActive (false);
			}

			narrowText.text = FieldAssistant.main.field.narrowNumber.ToString ();

		}
	}
}
