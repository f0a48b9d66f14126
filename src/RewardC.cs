/*
 * Shows a reward popup whose show and hide clips Update advances by hand with unscaled time and
 * samples each frame, so they run regardless of Time.timeScale. SetActive with boosters opens the
 * popup, then reveals one booster icon every half second. SetActive(false) or Escape plays the
 * hide clip, and Update deactivates the object once it ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RewardC : MonoBehaviour
{
	public GameObject[] boosterObjects;
	public GameObject unlimitLives;
    
    public string hide;
    public string show;

    string currentClip = string.Empty;

	public void SetActive(BoosterObj[] boosterObj, int type_reward)
	{
		gameObject.SetActive(true);

        AudioAssistant.Shot ("junior_success");
        if (show != string.Empty)
        {
            currentClip = show;
        }
        else
        {
            // Without a show clip the method returns before the booster icons and the
            // unlimited-lives marker are set up.
            return;
        }
        // Samples the clip once in this frame; Play below then restarts it from time 0.
        Update();
        if (currentClip == string.Empty)
        {
            return;
        }
        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0;
		StartCoroutine (ShowBoosters (boosterObj));
		Debug.Log ("type reward :" + type_reward);
		// Reward type 5 also shows the unlimited-lives marker, which OnDisable hides again.
		if (type_reward == 5) {
			SetActiveUnlimitLives ();	
		}
	}

	void OnDisable()
	{
		unlimitLives.SetActive (false);
	}

	public void SetActiveUnlimitLives()
	{
		unlimitLives.SetActive (true);
	}


    public void SetActive(bool active)
    {
		if (!active) {
			// Icons still to be revealed stay hidden.
			StopAllCoroutines();
			for (int i = 0; i < boosterObjects.Length; i++) {
				boosterObjects [i].SetActive (false);
			}
		} 

        // Already in the requested state, so nothing more happens, though the icons above are
        // hidden either way.
        if (gameObject.activeSelf == active)
        {
            return;
        }
        currentClip = string.Empty;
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
            Update();
        }

        if (currentClip == string.Empty)
        {
            return;
        }
        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0;
    }

    /// <summary>
    /// Fills slot i with the sprite loaded from Resources at Sprite/ plus the id, such as Sprite/6,
    /// and with the count; boosterObj must not be longer than boosterObjects.
    /// </summary>
    IEnumerator ShowBoosters(BoosterObj[] boosterObj)
	{
		for (int i = 0; i < boosterObj.Length; i++) {
			boosterObjects [i].SetActive (true);
			boosterObjects [i].transform.Find ("booster").GetComponent<Image> ().sprite = (Sprite)Resources.Load ("Sprite/" + boosterObj [i].id.ToString (), typeof(Sprite));
			boosterObjects [i].transform.Find ("Number").GetComponentInChildren<Text> ().text = boosterObj [i].number.ToString ();
			yield return new WaitForSeconds(0.5f);
		}
	}

	// Update is called once per frame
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
        // Mathf.Min caps one step at Time.maximumDeltaTime, so a long frame does not jump far into
        // the clip.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;
        // At the end only the hide clip closes the object; either clip is then cleared so Update
        // stops sampling.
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
