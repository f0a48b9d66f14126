using UnityEngine;

public class AudioWorldAssisstant : MonoBehaviour
{
	/// <summary>
	/// Static handle like AudioMenu.main. This class never sets it.
	/// </summary>
	public static AudioWorldAssisstant main;

	AudioSource sfx;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
