/*
 * Destroys its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class IPXUnity : MonoBehaviour {

	void Awake(){
			Destroy (gameObject);
	}

	void Update(){
	}
}
