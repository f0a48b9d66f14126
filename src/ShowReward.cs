/*
 * Reward popup showing a sprite from sprites and an optional count, with show and hide clips
 * stepped by hand on unscaled time. The timed calls hide it after 2 s, SetActiveAlongTime keeps it
 * open and records a booster reward, and the no-argument SetActiveALittleBit grants that reward,
 * hands it to showReward and closes.
 */
using UnityEngine;
using System.Collections;

public class ShowReward : MonoBehaviour {

	public string hide;
	public string show;
	
	public Sprite[] sprites;
	
	public UnityEngine.UI.Image image;

	public ShowRewardNormal showReward;

	private string currentClip = string.Empty;
	
	/// <summary>
	/// id_ and number_ stay -1 until SetActiveAlongTime(ID, index, number) stores a reward.
	/// </summary>
	private int id_ = -1;
	
	public GameObject numberTextObject;

	int number_ = -1;

	int indexSprite_;

	void OnEnable(){
		
		// Each show hides the count, so only a later SetSprite with a non-empty string brings it
		// back.
		numberTextObject.SetActive (false);
		
	}
	
	public void SetSprite(int index,string numberStr) {
		
		// An index at or past the array's end leaves the previous sprite in place.
		if(index < sprites.Length) 
			image.sprite = sprites[index];
		
		if (numberStr != string.Empty) {
			
			numberTextObject.SetActive (true);

			numberTextObject.GetComponentInChildren<UnityEngine.UI.Text> ().text = numberStr;
		}
		
	}
	
	public void SetSprite(int index) {
		
		if(index < sprites.Length) 
			image.sprite = sprites[index];
		
	}

	public void SetActive(bool active) {
		
		
		if (gameObject.activeSelf == active) {
			return;
		}
		
		currentClip = string.Empty;
		
		if(!active) {
			
			if(hide != string.Empty) {
				currentClip = hide;
			}else{
				gameObject.SetActive(false);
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
			
			Update();
			
		}
		
		
		
		if(currentClip == string.Empty) {
			return;
		}
		
		GetComponent<Animation>().Play(currentClip);
		
		GetComponent<Animation>()[currentClip].time = 0.0f;
		
	}
	
	public void SetActiveALittleBit(int index,string numberstr) {

		
		// Activating first matters: OnEnable hides the count, and SetSprite afterwards makes it
		// visible again.
		SetActive(true);
		SetSprite(index, numberstr);
		
		// No running timer is stopped, so each call hides the popup after its own 2 s.
		StartCoroutine(EnumSetActiveAlittle());
		
	}


	public void SetActiveALittleBitExtra(int index,string numberstr) {

		
		SetActive(true);
		SetSprite(index, numberstr);
		
		StartCoroutine(EnumSetActiveAlittleExtra());
		
	}

	public void SetActiveALittleBit(){
		// After SetActiveAlongTime(7, 2, 5), this grants 5 of booster 7 and briefly shows sprite 2
		// with "5" on showReward.
		SessionAssistant.main.AddBoosterByReward (id_,number_);
		
		if (showReward) {
			showReward.SetActiveALittleBit(indexSprite_,number_.ToString());
		}
		
		SetActive(false);
	}

	public void SetActiveAlongTime(int index,string numberstr) {

		
		SetActive(true);
		SetSprite(index, numberstr);

	}
	
	public void SetActiveAlongTime(int ID,int index,int number) {
		
		
		SetActive(true);
		SetSprite(index, number.ToString());
		
		id_ = ID;
		number_ = number;
		indexSprite_ = index;
		
	}

	public void Close_Popup(){


		SetActive (false);
		SessionAssistant.main.ShowWinWithoutReward ();

	}
	
	IEnumerator EnumSetActiveAlittle() {
		yield return new WaitForSeconds(2.0f);
		// Only in the "Game" scene does the timed close also call ShowWinWithoutReward; the Extra
		// variant never calls it.
		if (LoadingScene.CURRENT_SCENE == "Game") {
			SessionAssistant.main.ShowWinWithoutReward();
		}

		SetActive(false);
	}

	IEnumerator EnumSetActiveAlittleExtra() {
		yield return new WaitForSeconds(2.0f);
		SetActive(false);
	}

	void Update() {
		
		// Escape applies only in "Game" to the object named "RewardPopup". Because it sits before
		// the clip test, it works also once the show clip has ended.
		if (Input.GetKeyDown (KeyCode.Escape) && LoadingScene.CURRENT_SCENE == "Game" && gameObject.name == "RewardPopup") {

			Close_Popup();
		}

		if(currentClip == string.Empty) {
			return;
		}
		
		// Unscaled time capped at maximumDeltaTime keeps the clip running while Time.timeScale is
		// zero.
		GetComponent<Animation>()[currentClip].time	+= Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		
		GetComponent<Animation>()[currentClip].enabled = true;
		
		GetComponent<Animation>().Sample();
		
		GetComponent<Animation>()[currentClip].enabled = false;
		
		if(GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) {
			
			if(currentClip == hide) {
				gameObject.SetActive(false);
			}
			
			currentClip = string.Empty;
			
		}
		
	}

}
