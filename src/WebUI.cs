using UnityEngine;
using UnityEngine.UI;

public class WebUI : MonoBehaviour {

	Text textWeb;
	// Use this for initialization
	void Awake () {
		textWeb = GetComponent<Text> ();
	}

	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {

			// The web count is refreshed every frame.
			textWeb.text = SessionAssistant.main.web.ToString ();
	}
}
