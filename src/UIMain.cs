/*
 * Drives the main menu. On start it marks the scene as Main and hides the Facebook button when
 * flagFB is 1 or when the Facebook controller reports a failure. Play waits for DataAssistant to
 * finish loading, then goes to the menu scene or straight into level 1. The Facebook button starts
 * the controller's setup and polls for its result, granting a one-time 100 through SetMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIMain : MonoBehaviour {
	public GameObject btn_Fb;
	public GameObject uiloading;

	void Awake(){
		uiloading.SetActive (false);
	}
	// Use this for initialization
	void Start () {
        
		CC_Interface.Current.InitializeNotification();

		LoadingScene.CURRENT_SCENE = "Main";
		if(PlayerPrefs.GetInt("flagFB") == 1){
			btn_Fb.SetActive (false);
		}
		StartCoroutine ("ILoadFB");
	}

	void Update(){
	}
	
	public void OnClick_PlayGame(){
		// Stops ILoadFB and every other coroutine on this object before loading begins.
		StopAllCoroutines ();
		uiloading.SetActive (true);
		StartCoroutine(delayLoadScene());
	}

	IEnumerator delayLoadScene(){
		// Polls every 0.1 s until DataAssistant reports that its data is loaded.
		while(!DataAssistant.main.isLoadDataDone){
			yield return new WaitForSeconds (0.1f);
		}
		// With begin set to 1 it goes to the menu scene; otherwise level 1's map asset is loaded
		// and played directly.
		if(PlayerPrefs.GetInt("begin",0) == 1){
			LoadingScene.CURRENT_SCENE = "Menu";

			FieldData.unable = true;
			FindObjectOfType<LoadingScene>().LoadSceneDefault();
		}else{
			DataAssistant.main.levelProfile = DataAssistant.main.LoadMapAsset (1);
			DataAssistant.main.LoadLevel ();
		}
		yield return 0;
	}

	public void OnClick_FB(){
		FB_Controller.main.setInit ();
		StartCoroutine (ILoadAndWaitMoney ());
	}

	IEnumerator ILoadFB(){
		int iBegin = -1;
		int iFailed = -1;
		// Both values start at -1 and are polled every 0.1 s until the controller sets either one.
		while (iBegin == -1 && iFailed == -1) {
			yield return new WaitForSeconds (0.1f);
			iBegin = FB_Controller.main.ibegin;
			iFailed = FB_Controller.main.ifailed;
		}
		if(iFailed == 1){
			btn_Fb.SetActive (false);
		}
	}

	IEnumerator ILoadAndWaitMoney(){
		int iBegin = -1;
		int iFailed = -1;
		while (iBegin == -1 && iFailed == -1) {
			yield return new WaitForSeconds (0.1f);
			iBegin = FB_Controller.main.ibegin;
			iFailed = FB_Controller.main.ifailed;
		}

		// With ibegin 0, rewardFB limits the 100 to the first time, while the button is hidden
		// every time.
		if (iBegin == 0) {
			Hashtable data = new Hashtable();
			data.Add("1", 100);
			if (PlayerPrefs.GetInt("rewardFB",0) == 0) {
				NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", data);
				PlayerPrefs.SetInt ("rewardFB",1);
				FindObjectOfType<RewardLuckyUI>().OnGetCoin();
			}
			btn_Fb.SetActive (false);
		} else {
			yield return 0;
		}
	}
}
