/*
 * Each enable looks up the first child Text and writes the session's destroyedWeb over web_, such
 * as "3/6".
 */
using UnityEngine;

public class ResultWeb : MonoBehaviour {


	UnityEngine.UI.Text label;

	void Awake () {

	}

	void OnEnable(){

		label = GetComponentInChildren<UnityEngine.UI.Text> ();

		int destroyed = SessionAssistant.main.destroyedWeb;

		label.text = destroyed.ToString() + "/" + SessionAssistant.main.web_.ToString();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
