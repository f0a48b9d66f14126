/*
 * Forwards a friend toggle click to UIServer's check or uncheck invite handler, passing the
 * clicked object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	public void OnClick_Check(GameObject go){
		if (this.GetComponent<Toggle> ().isOn) {
			UIServer.main.OnClick_UncheckInvite (go.name);
		}else{
			UIServer.main.OnClick_CheckInvite (go.name);
		}
	}

}
