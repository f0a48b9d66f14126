using UnityEngine;

/// <summary>
/// Shows the RewardD object when a "ShowRewardD" notification is received.
/// </summary>
public class RewardHard : MonoBehaviour {

	// Use this for initialization
	public RewardD object_rewardD;
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, "ShowRewardD");     
	}
	public void ShowRewardD(){
		object_rewardD.SetActive (true);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
