/*
 * Shows and hides a reward panel with a legacy Animation clip that is stepped by hand each frame,
 * and fills in its sprite and optional number label. SetActive picks the show or hide clip and
 * starts it, and Update advances and samples that clip on unscaled time until it ends.
 * SetActiveALittleBit chains these: it shows the panel, fills in its content, waits, asks
 * SessionAssistant for the win screen, then hides the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;


public class ShowRewardNormal : MonoBehaviour
{
    public string hide;
    public string show;
    public Sprite[] sprites;
    public Image image;
    public GameObject numberTextObject;
    private int indexSprite_;
    string currentClip = String.Empty;

    int id_ = -1;
    int number_= -1;

    /// <summary>
    /// The label starts hidden on each enable; only SetSprite with a non-empty number turns it back
    /// on.
    /// </summary>
    void OnEnable()
    {
        numberTextObject.SetActive(false);
    }
    public void SetSprite(int index, string numberStr)
    {
        // An index at or past the end of the array leaves the current sprite unchanged.
        if (index < sprites.Length) {
            image.sprite = sprites [index];
        }
        Debug.Log("String: " + index);
        if (numberStr != string.Empty)
        {
            numberTextObject.SetActive(true);
            numberTextObject.GetComponentInChildren<Text>().text = numberStr;
        }
    }	
    public void SetSprite(int index)
    {
        if (index < sprites.Length) {
            image.sprite = sprites [index];
        }
    }

    public void SetActive(bool active)
    {
        Debug.Log("SetActive1");

        if (gameObject.activeSelf == active)
            return;

        Debug.Log("SetActive!");
        currentClip = String.Empty;

        if (!active)
        {
                Debug.Log("SetActive2");
            // When hiding, the object stays active while the hide clip runs; Update deactivates it
            // once the clip ends.
            if (hide != String.Empty)
            {
                currentClip = hide;
            }
            else
            {
                gameObject.SetActive(false);
                Debug.Log("SetActive3");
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

    public void SetActiveALittleBit(int index, string numberstr)
    {
        SetActive(true);
        SetSprite(index, numberstr);
        StartCoroutine(EnumSetActiveAlittle());
    }

    IEnumerator EnumSetActiveAlittle()
    {
        // This is scaled time, so the wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(2f);
        SessionAssistant.main.ShowWinWithoutReward();
        SetActive(false);
    }

    void Update()
    {
        if (currentClip == String.Empty)
            return;

        // Unscaled time keeps the clip moving while the game is paused, and the cap limits a long
        // frame: for example, a 0.5 s hitch with a 0.333 s maximum advances the clip by 0.333 s.
        // Enabling the state only around Sample poses the object without letting Animation advance
        // the clip itself.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;

        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
        {
            if (currentClip == hide)
                gameObject.SetActive(false);

            currentClip = String.Empty;
        }

    }
}
