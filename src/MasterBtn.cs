/*
 * Hides this button when the PlayerPrefs flag FreeBooster5 is 1, checking at start and on each
 * ClearMaster notification; a DisappearMaster notification hides it regardless of the flag.
 */
using UnityEngine;

public class MasterBtn : MonoBehaviour {

    // Use this for initialization
    void Start () {
        NotificationCenter.DefaultCenter.AddObserver (this, "DisappearMaster");
        NotificationCenter.DefaultCenter.AddObserver (this, "ClearMaster");
        if (PlayerPrefs.GetInt ("FreeBooster5", 0) == 1) {
            gameObject.SetActive (false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DisappearMaster(Notification receivedData){
        gameObject.SetActive (false);
    }

    public void ClearMaster(Notification receivedData){
        if (PlayerPrefs.GetInt ("FreeBooster5", 0) == 1) {
            gameObject.SetActive (false);
        }
    }
}
