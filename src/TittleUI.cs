/*
 * Sets the first child Text to a failure line with the current level, for example "Level 12
 * Failed".
 */
using UnityEngine;

public class TittleUI : MonoBehaviour {


	// Use this for initialization
	void Start () {
        this.GetComponentInChildren<UnityEngine.UI.Text>().text = "Level "+ DataAssistant.main.levelProfile.level.ToString() + " Failed";
	}

	void Update () {
	}
	
}
