/*
 * Shows and hides a panel by playing its show or hide Animation clip, stepped by hand on unscaled
 * time. SetActive chooses the clip, and Update advances it, deactivating the object only after the
 * hide clip finishes.
 */
using UnityEngine;
using System;

public class ShufflePanel : MonoBehaviour {

    public string hide;
    public string show;
	
    string currentClip = String.Empty;

    public void SetActive(bool active)
    {
        // Asking for the current state returns early, so a running clip is not restarted.
        if (gameObject.activeSelf == active)
            return;
		
        currentClip = String.Empty;
		
        if (!active)
        {
            if (hide != String.Empty)
            {
                currentClip = hide;
            }
            else
            {
                // With no hide clip, the panel disappears at once and Update has nothing to play.
                gameObject.SetActive(false);
                return;
            }
        }
		
        if (active)
        {
            gameObject.SetActive(true);
            if (show != String.Empty)
            {
                currentClip = show;
            }
            else
            {
                return;
            }
            //air fix for instant showing of panels
            Update();
        }
		
        if (currentClip == String.Empty)
            return;
		
        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0.0f;
    }
	
	
	void Update()
    {
        if (currentClip == String.Empty)
            return;
		
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;
		
        // A clip counts as finished once its hand-advanced time reaches its length, and clearing
        // currentClip stops further sampling.
        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
        {
            if (currentClip == hide)
                gameObject.SetActive(false);
			
            currentClip = String.Empty;
        }
		
    }
	
}
