/*
 * Escape quits the application from this panel; both buttons store 0 under dontshowagain, and
 * close also plays a sound and hides all UI. ShowFBPage opens the login after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class UIFB : MonoBehaviour {

	// Use this for initialization

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	public void OnClick_DontShow(){
		PlayerPrefs.SetInt ("dontshowagain", 0);
	}

	public void OnClick_Close(){
		PlayerPrefs.SetInt ("dontshowagain", 0);
		UIServer.main.OnSound ();
		UIServer.main.HideAll();
	}

	IEnumerator ShowFBPage()
	{
		yield return new WaitForSeconds(0.2f );
		UIServer.main.ShowLoginFB();

	}
}
