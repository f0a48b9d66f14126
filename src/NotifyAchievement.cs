/*
 * Achievement popup whose show and hide clips are stepped by hand on unscaled time, so they play
 * while Time.timeScale is zero; SetActiveALittleBit fills title and description and hides it after
 * 3 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NotifyAchievement : MonoBehaviour {

	public string hide;
	public string show;

	private string currentClip = string.Empty;

	public Text tittle;
	public Text description;
	public GameObject numberTextObject;

	void OnEnable(){

	}

	
	public void SetActive(bool active) {
		
		Debug.Log ("SetActive1");
		// Asking for the current state does nothing; hiding with no hide clip deactivates at once,
		// and showing with no show clip only activates.
		if (gameObject.activeSelf == active) {
			return;
		}
		
		Debug.Log ("SetActive!");
		currentClip = string.Empty;
		
		if(!active) {
			
			Debug.Log ("SetActive2");
			if(hide != string.Empty) {
				currentClip = hide;
			}else{
				gameObject.SetActive(false);
				Debug.Log ("SetActive3");
				return;
			}
			
		}
		
		if(active) {
			
			gameObject.SetActive(true);
			
			if(show != string.Empty) {
				currentClip = show;
			}else{
				return;
			}
			
			// Samples the clip once now; Play below then restarts it from time zero.
			Update();
			
		}
		
		
		
		if(currentClip == string.Empty) {
			return;
		}
		
		GetComponent<Animation>().Play(currentClip);
		
		GetComponent<Animation>()[currentClip].time = 0.0f;
		
	}
	
	public void SetActiveALittleBit(string _tittle, string _description) {
		
		
		SetActive(true);
		
		tittle.text = _tittle;
		description.text = _description;
		
		// Goes back out through the hide clip 3 seconds later; a notice still shown gives way to
		// this one and its own 3 seconds.
		StopAllCoroutines();
		StartCoroutine(EnumSetActiveAlittle());
		
	}
	
	
	IEnumerator EnumSetActiveAlittle() {
		yield return new WaitForSeconds(3.0f);
		SetActive(false);
	}
	
	void Update() {
		
		if(currentClip == string.Empty) {
			return;
		}
		
		// Adds unscaled frame time capped at maximumDeltaTime, so a long stall advances the clip
		// by at most that cap.
		GetComponent<Animation>()[currentClip].time	+= Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		
		// Enabled only around Sample, so the pose is set by hand and never advanced by the
		// component itself.
		GetComponent<Animation>()[currentClip].enabled = true;
		
		GetComponent<Animation>().Sample();
		
		GetComponent<Animation>()[currentClip].enabled = false;
		
		// Past the clip's end a hide clip deactivates the object, and clearing currentClip stops
		// further sampling.
		if(GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) {
			
			if(currentClip == hide) {
				gameObject.SetActive(false);
			}
			
			currentClip = string.Empty;
			
		}
		
	}
}
