/*
 * Shows the session's frog count in a Text, refreshed on each "Tick" notification. When the count
 * reaches zero it hides its parent and switches on the optional ticker object instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FrogUI : MonoBehaviour {

	Text frogText;

	public GameObject ticker;

	// Use this for initialization
	void Awake(){
		frogText = GetComponent<Text>();
		NotificationCenter.DefaultCenter.AddObserver(this, "Tick");
	}
	
	IEnumerator Start () {
		// The 0.3 s wait lets SessionAssistant set the frog count before the first display.
		yield return new WaitForSeconds(0.3f);
		frogText.text = SessionAssistant.main.frog.ToString();
	}

	public void Tick(){
		if (SessionAssistant.main.frog == 0) {
			if (this.ticker) {
				this.ticker.SetActive(true);
			}
			this.transform.parent.gameObject.SetActive(false);
		}else{
			frogText.text = SessionAssistant.main.frog.ToString();
		}
	}
}
