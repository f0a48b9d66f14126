/*
 * Follows the same pattern as MasterBtn with the flag FreeBooster4: hidden at start and on
 * ClearSenior when the flag is 1, and on any DisappearSenior notification.
 */
using UnityEngine;

public class SeniorBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, "DisappearSenior");
		NotificationCenter.DefaultCenter.AddObserver (this, "ClearSenior");
		if (PlayerPrefs.GetInt ("FreeBooster4", 0) == 1) {
			gameObject.SetActive (false);
		}          
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DisappearSenior(Notification receivedData){
		gameObject.SetActive (false);
	}

	public void ClearSenior(Notification receivedData){
		if (PlayerPrefs.GetInt ("FreeBooster4", 0) == 1) {
			gameObject.SetActive (false);
		}
	}
}
