using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour {

	Text mission;

	void Awake(){
		mission = GetComponent<Text>();
	}

	
	// Update is called once per frame
	void Update(){

		// Read every frame, so the label stays current without any notification.
		mission.text = SessionAssistant.main.mission.ToString();
		
	}

}
