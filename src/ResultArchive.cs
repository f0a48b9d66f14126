using UnityEngine;

/// <summary>
/// Subclasses supply Archive; SetActive is the public entry point that runs it.
/// </summary>
public abstract class ResultArchive : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	public abstract void Archive();
	
	public void SetActive () {
		
		Archive();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
