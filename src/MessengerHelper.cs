/*
 * Clears Messenger whenever a level loads or this component is disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
	void Awake() 
	{
	}

	public void OnLevelWasLoaded(int unused) {
		Messenger.Cleanup();
	}

	void OnDisable() {
		Messenger.Cleanup();
	}
}
