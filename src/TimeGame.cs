using UnityEngine;


public class TimeGame : MonoBehaviour {
    /// <summary>
    /// Static, so it holds the time from the most recent Awake of any instance.
    /// </summary>
    public static float TimeToAdd = 0; 
    // Use this for initialization
    void Awake () {
	TimeToAdd = Time.timeSinceLevelLoad;
	}
	
}
