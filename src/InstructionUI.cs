using UnityEngine;
using UnityEngine.UI;

public class InstructionUI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The notification text becomes the label text as it is.
		NotificationCenter.DefaultCenter.AddObserver(this, "SetInstruction");
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetInstruction(string receivedData){
		this.GetComponent<Text> ().text = receivedData;
	}
}
