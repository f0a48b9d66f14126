/*
 * Caches the attached Text in Awake; OnEnable is empty, so nothing writes to the label.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TargetScoreCounter : MonoBehaviour {
	
	Text label;
	
	void Awake () {
		label = GetComponent<Text>();
	}
	
	// Use this for initialization
	void OnEnable ()
    {
	}

}
