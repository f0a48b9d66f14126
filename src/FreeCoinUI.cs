/*
 * Drives the free-coin panel. It hides the like and share buttons once their PlayerPrefs flags are
 * 1, opens the lucky wheel page, and passes like, rate and share presses to FB_Controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinUI : MonoBehaviour
{
    public GameObject shareBtn;
    public GameObject likeBtn;
    // Use this for initialization
    void OnEnable()
    {
        if (PlayerPrefs.GetInt("liked", 0) == 1)
        {
            likeBtn.SetActive(false);
        }

        if (PlayerPrefs.GetInt("shared",0)== 1)
        {
            shareBtn.SetActive(false);
        }
    }

    public void OnClick_Watch()
    {
        // Presses are ignored while FreeCoinLuckyUtils is still loading its state; with no
        // instance present, the page opens anyway.
        if (FreeCoinLuckyUtils.main && FreeCoinLuckyUtils.main.unable)
        {
            return;
        }

        UIServer.main.ShowPage("LuckyWheel");
        AudioAssistant.Shot("open_popup");
    }

    public void OnClick_Like()
    {
        // The button hides on the first press, while "liked" is still 0.
        if (PlayerPrefs.GetInt("liked", 0) == 0)
        {
            likeBtn.SetActive(false);
        }
        FB_Controller.main.likeGame();
    }

    public void OnClick_Rate()
    {
        FB_Controller.main.rateGame();
    }

    public void OnClick_Share()
    {
		FB_Controller.main.shareGame();
    }

	// Update is called once per frame
	void Update () {

    }

    public void SetActiveShareBtn(bool status)
    {
        shareBtn.SetActive(status);
    }
}
