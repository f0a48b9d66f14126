/*
 * When the gameplay UI is enabled with LevelButtonMap.reachMapFlag set, hides the top, bottom and
 * Open objects and sets IsNotPlay.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIGamePlay: MonoBehaviour
{
	public static bool IsNotPlay = false;	//Check Edit Map
	void OnEnable(){
		
		if(LevelButtonMap.reachMapFlag){
			GameObject.Find("TopLayout").SetActive (false);
			GameObject.Find("BottomLayout").SetActive (false);
			GameObject.Find ("Open").SetActive (false);
			IsNotPlay = true;
		}
	}

	void Update(){

	}

}
