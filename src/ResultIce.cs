/*
 * Each enable looks up the first child Text and writes the session's destroyedIce over ice_, such
 * as "4/10".
 */
using UnityEngine;

public class ResultIce : MonoBehaviour {


	UnityEngine.UI.Text label;

	void Awake () {

	}

	void OnEnable(){

		label = GetComponentInChildren<UnityEngine.UI.Text> ();

		int destroyed = SessionAssistant.main.destroyedIce;

		label.text = destroyed.ToString() + "/" + SessionAssistant.main.ice_.ToString();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
