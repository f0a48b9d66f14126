/*
 * Caches the Text component in Awake; RequireComponent makes Unity add one when this is attached.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LevelCounter : MonoBehaviour {

	Text label;

	// Use this for initialization
	void Awake () {
		label = GetComponent<Text>();
	}
	
	void OnEnable(){
	}
	
	
}
