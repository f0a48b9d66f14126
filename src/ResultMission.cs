/*
 * Each enable writes missions done over the field's total, done being total minus the session's
 * mission; 12 with 5 left shows "7/12".
 */
using UnityEngine;

public class ResultMission : MonoBehaviour {


	UnityEngine.UI.Text label;

	void Awake () {

	}

	void OnEnable(){

		label = GetComponentInChildren<UnityEngine.UI.Text> ();
		
		int destroyed = FieldAssistant.main.field.getMissionNumber() - SessionAssistant.main.mission;

		label.text = destroyed.ToString() + "/" + FieldAssistant.main.field.getMissionNumber ().ToString();
		
	}
}
