using UnityEngine;
using UnityEngine.UI;

public class RmAdsNode : MonoBehaviour {

	public Text coin_text;
	// Use this for initialization
	void Start () {
		// A fixed label; it does not read any reward amount.
		coin_text.text = "+300";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
