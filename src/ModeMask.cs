/*
 * SetVisible activates or deactivates all direct children of this object together.
 */
using UnityEngine;

public class ModeMask : MonoBehaviour {

	public FieldTarget[] visibleMask;

	void OnEnable(){

	}

	void SetVisible(bool visible){
		
		foreach(Transform child in transform){
			child.gameObject.SetActive(visible);
		}
		
	}

}
