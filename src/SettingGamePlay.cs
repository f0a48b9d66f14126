/*
 * Runs a settings popup that locks field input through FieldData.unable while it is open, and
 * plays its open and close clips by hand on unscaled time, so they still run when the time scale
 * is zero. SetActive sets the lock and picks a clip. Update then steps and samples that clip each
 * frame, and hides the object once the hide clip ends. OnDisable releases the lock.
 */
using UnityEngine;

public class SettingGamePlay : MonoBehaviour {
    public GameObject largeBtn;

    /// <summary>
    /// Clip names for closing and opening. An empty name skips the animation, so the popup closes
    /// or opens at once.
    /// </summary>
    public string hide;
    public string show;

    Camera controlCamera;
    string currentClip = string.Empty;
    bool isActive;
    bool isClick;

    public void SetActive_OnClick()
    {
        if (FieldData.unable)
            return;
        if (Tutorial.main && Tutorial.main.isActive)
            return;
        if (gameObject.activeSelf) {  
            SetActive(false);
            largeBtn.SetActive(false);
        }
        else
        {
            SetActive(true);
            AudioAssistant.Shot("open_popup");
            largeBtn.SetActive(true);
        }
        isActive = !isActive;
    }

    public void SetActiveBtn()
    {
        SetActive(false);
        isActive = !isActive;
        largeBtn.SetActive(false);
        FieldData.unable = false;
        AudioAssistant.Shot("close_popup");
    }

	// Use this for initialization
	void Start () {
        controlCamera = Camera.main;
	}

    public void SetActive(bool visible) {
        FieldData.unable = visible;

        // The lock is written before this early return, so a call that matches the current state
        // still updates FieldData.unable.
        if (gameObject.activeSelf == visible) return;
        currentClip = string.Empty;
        if (!visible) {
            if (hide != string.Empty)
                currentClip = hide;
            else {
                gameObject.SetActive(false);
                largeBtn.SetActive(false);
                return;
            }
        }
        if (visible) {
            // Opening is refused after the game ends; the input lock set above is released again.
            if (LoadingScene.CURRENT_SCENE == "Game" && ControlAssistant.main.endGame) {
                FieldData.unable = false;
                return;
            }
            gameObject.SetActive(true);
            if (show != string.Empty)
                currentClip = show;
            else return;
            // Calling Update here samples the show clip at once instead of waiting a frame.
            Update();
        }
        if (currentClip == string.Empty) return;
        GetComponent<Animation>().Play(currentClip);
        // The clip is rewound because Update advances its time by hand from zero.
        GetComponent<Animation>()[currentClip].time = 0f;
    }

    void OnDisable() {
        FieldData.unable = false;
    }

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetActiveBtn();
        }
        if (currentClip == string.Empty) return;
        // Capping the step at Time.maximumDeltaTime keeps one long frame from skipping most of the
        // clip.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        // The state is enabled only around Sample, so the Animation component does not also
        // advance it by itself.
        GetComponent<Animation>()[currentClip].enabled = false;
        FieldData.unable = true;
        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) {
            // Only the hide clip deactivates the object. A finished show clip leaves the popup
            // open.
            if (currentClip == hide) {
                gameObject.SetActive(false);
            }
            currentClip = string.Empty;
        }
	}
}
