/*
 * Purchase popup showing an item sprite and count, with show and hide clips stepped by hand on
 * unscaled time. Showing sets FieldData.unable; OK or Escape hides it, clears unable only when no
 * UIServer page is current, and in the "Game" scene turns off useBooster.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowPurchase : MonoBehaviour {

	public string hide;
	public string show;
	
	private string currentClip = string.Empty;

	private Dictionary<int,string> messages = new Dictionary<int, string>{

		{ConstantObj.MagicWand, "updateWand"	  },
		{ConstantObj.MagicBroom, "updateBroom"	  },
		{ConstantObj.FreeMove, "updateFreeMove" },
		{ConstantObj.MagicWizard, "updateWizard"	  },
		{ConstantObj.MagicBook, "updateBook"	  },
		{ConstantObj.MagicCombo, "updateCombo"	  },
		{ConstantObj.MagicBat, "updateBat"	  },

	};

	private int number_;
	private int id_;

	public GameObject item;

	public void SetSprite(string name,int number){

		number_ = number;
		// Loads from Resources under "Sprite/"; a missing name makes Resources.Load return null
		// and leaves the image without a sprite.
		item.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Sprite/"+name);
		item.GetComponentInChildren<Text> ().text = number.ToString ();
	}
	public void SetSprite(string name,int number,int id){

		SetSprite (name, number);
		id_ = id;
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

			// Set on the show path right after activation, so it holds even when no show clip
			// exists.
			FieldData.unable = true;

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

		// Escape is checked before the clip test, so it closes the popup even after the show clip
		// has ended.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnClick_OK ();
		}
		
		if(currentClip == string.Empty) {
			return;
		}
		
		GetComponent<Animation>()[currentClip].time	+= Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		
		GetComponent<Animation>()[currentClip].enabled = true;
		
		GetComponent<Animation>().Sample();
		
		GetComponent<Animation>()[currentClip].enabled = false;
		
		// Past the clip's length a hide clip deactivates the object; clearing currentClip ends
		// sampling.
		if(GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) {
			
			if(currentClip == hide) {
				gameObject.SetActive(false);
			}
			
			currentClip = string.Empty;
			
		}
		
	}


	public void OnClick_OK(){
		SetActive (false);
		// An open page keeps unable set.
		if(UIServer.main.currentPage==string.Empty)
			FieldData.unable = false;
		if (LoadingScene.CURRENT_SCENE == "Game") {
			ControlAssistant.main.useBooster = false;
		}
	}
}
