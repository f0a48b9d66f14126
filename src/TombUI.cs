/*
 * Shows the session's tomb count and, on each Tick notification, either refreshes it or, at zero,
 * activates ticker and hides the parent object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TombUI : MonoBehaviour
{
    Text tombText;

    public GameObject ticker;
	// Use this for initialization
    void Awake()
    {
        tombText = GetComponent<Text>();
        if (DataAssistant.main.levelProfile.tombAge > 0)
        {
            // Only levels with a positive tombAge listen for Tick.
            NotificationCenter.DefaultCenter.AddObserver(this, "Tick");
        }
    }
	
    IEnumerator Start()
    {
        // The count first appears 0.3 seconds after start.
        yield return new WaitForSeconds(0.3f);
        tombText.text = SessionAssistant.main.tomb.ToString();
    }

    public void Tick()
    {
        if (SessionAssistant.main.tomb ==0)
        {
            if (ticker)
                ticker.SetActive(true);
            transform.parent.gameObject.SetActive(false);
        }
        else
            tombText.text = SessionAssistant.main.tomb.ToString();
    }
}
