/*
 * Popup filled from a Hashtable with title, text and optional icons, plus a SetActive(bool) for
 * plain show and hide; like the other popups it steps its show and hide clips by hand on unscaled
 * time, plays open and close sounds, and closes on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NotifyUI : MonoBehaviour {

	public GameObject tittleObject;
	public GameObject textObject;
	public GameObject icons; 

	public string hide;
	public string show;
	
	private string currentClip = string.Empty;

	/// <summary>
	/// Keys: "1" title, "2" text, "3" a boxed bool for icons, "4" target sprite, "5" mode sprite.
	/// Returns at once while the popup is already open.
	/// </summary>
	public void SetActive(Hashtable hash) {
		
		Debug.LogWarning ("NotifyUI");

		if (gameObject.activeSelf) {
			return;
		}
		
		currentClip = string.Empty;
		
		
		gameObject.SetActive(true);
		AudioAssistant.Shot ("open_popup");
		
		if(show != string.Empty) {
			currentClip = show;
		}else{
			// Without a show clip it returns here, before the texts or icons are written.
			return;
		}
		
		Update();

		currentClip = show;
		GetComponent<Animation>().Play(currentClip);
		GetComponent<Animation>()[currentClip].time = 0.0f;

		string tittle = hash["1"].ToString();
		string text = hash["2"].ToString();
		bool showIcon = (bool)hash["3"];

		Debug.Log (text);


		tittleObject.GetComponent<Text> ().text = tittle;
		textObject.GetComponent<Text> ().text = text;


		if (showIcon) {
			icons.SetActive(true);
			icons.transform.Find ("target").GetComponent<Image> ().sprite = hash["4"] as Sprite;

			// The mode image is set only if icons has a child named "mode".
			if(icons.transform.Find ("mode")){
				icons.transform.Find ("mode").GetComponent<Image> ().sprite = hash["5"] as Sprite;
			}
		} else if (icons) {
			icons.SetActive (false);
		} else {
			return;
		}
		
		
	}
	public void SetActive(bool active) {



		
		if (gameObject.activeSelf == active) {
			return;
		}
		
		currentClip = string.Empty;
		
		if(!active) {

			
			// Without a hide clip it deactivates at once with the close sound; otherwise the sound
			// plays when the hide clip ends in Update.
			if(hide != string.Empty) {
				currentClip = hide;
			}else{
				gameObject.SetActive(false);
				AudioAssistant.Shot ("close_popup");


				return;
			}
			
		}
		
		if(active) {
			
			gameObject.SetActive(true);
			AudioAssistant.Shot ("open_popup");
			
			if(show != string.Empty) {
				currentClip = show;
			}else{
				return;
			}
			
			Update();

		}
		

		if(currentClip == string.Empty) {
			return;
		}
		
		GetComponent<Animation>().Play(currentClip);
		GetComponent<Animation>()[currentClip].time = 0.0f;
		
	}
	
	void Update() {
		
		// Checked before the clip test, so Escape closes the popup even when no clip is running.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			AudioAssistant.Shot ("close_popup");
			SetActive (false);
		}
		if(currentClip == string.Empty) {
			return;
		}
		
		GetComponent<Animation>()[currentClip].time	+= Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		
		GetComponent<Animation>()[currentClip].enabled = true;
		
		GetComponent<Animation>().Sample();
		
		GetComponent<Animation>()[currentClip].enabled = false;
		
		if(GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) {
			
			if(currentClip == hide) {
				AudioAssistant.Shot ("close_popup");
				gameObject.SetActive(false);
			}
			
			currentClip = string.Empty;
			
		}
		
	}

	
}
