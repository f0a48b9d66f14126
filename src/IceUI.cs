/*
 * Caches the attached Text in Awake and rewrites it every frame with the session's ice count.
 */
using UnityEngine;
using UnityEngine.UI;

public class IceUI : MonoBehaviour {

	Text iceText;

	// Use this for initialization
	void Awake () {
		iceText = GetComponent<Text>();
	}
	
	void Start () {
	
	}

	void Update(){
		iceText.text = SessionAssistant.main.ice.ToString();
	}
}
