/*
 * Opens and closes a popup with optional show and hide Animation clips that Update advances by
 * hand with unscaled time, following the same steps as RewardC without booster icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardD : MonoBehaviour
{
    public string hide;
    public string show;
    string currentClip = string.Empty;
    public void SetActive(bool active)
    {

        // Repeated calls with the same state do nothing.
        if (gameObject.activeSelf == active)
        {
            return;
        }
        currentClip = string.Empty;
        // Closing without a hide clip deactivates at once; with one, Update deactivates the object
        // when the clip ends.
        if (!active)
        {
            if (hide != string.Empty)
            {
                currentClip = hide;
            }
            else
            {
                gameObject.SetActive(false);
                AudioAssistant.Shot("close_popup");
                return;
            }
        }

        if (active)
        {
            gameObject.SetActive(true);
            AudioAssistant.Shot("junior_success");
            if (show != string.Empty)
            {
                currentClip = show;
            }
            else
            {
                return;
            }
            // Samples the show clip once before Play resets its time to 0.
            Update();
        }

        if (currentClip == string.Empty)
        {
            return;
        }
        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioAssistant.Shot("close_popup");
            SetActive(false);
        }

        if (currentClip == string.Empty)
        {
            return;
        }
        // Time advances at most Time.maximumDeltaTime per frame.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;
        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
        {
            if (currentClip == hide)
            {
                AudioAssistant.Shot("close_popup");
                gameObject.SetActive(false);
            }
            currentClip = string.Empty;
        }
    }
}
