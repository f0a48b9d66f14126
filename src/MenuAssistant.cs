/*
 * Drives the menu scene. On Awake it initializes notifications through CC_Interface, records the
 * scene name and hides each IAP button whose PlayerPrefs flag is 1. On Start it plays music and
 * registers with NotificationCenter under four names that match the Hide methods below, each of
 * which deactivates one button, so other code can hide a button by posting that name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuAssistant : MonoBehaviour
{
    public GameObject btn_FB;

    public static bool isShowIAPSpecial = false;
    public GameObject btn_IAPSpecialOne;
    public GameObject btn_IAPHard;
    public static bool isShowIAPHard;
    public GameObject btn_IAPSenior;
    public GameObject btn_IAPMaster;

    void Awake()
    {
        CC_Interface.Current.InitializeNotification();
        LoadingScene.CURRENT_SCENE = "Menu";
        // A default of 0 keeps the button visible when the key was never saved; btn_IAPHard has no
        // such check here.
        if (PlayerPrefs.GetInt("FreeBooster2", 0) == 1) {
            btn_IAPSpecialOne.SetActive(false);
        }
        if (PlayerPrefs.GetInt("FreeBooster4", 0) == 1) {
            btn_IAPSenior.SetActive(false);
        }
        if (PlayerPrefs.GetInt("FreeBooster5", 0) == 1) {
            btn_IAPMaster.SetActive(false);
        }
    }

    void Start()
    {
        AudioAssistant.main.PlayMusic();
        NotificationCenter.DefaultCenter.AddObserver(this, "HideButton");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideObjectHard");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideSeniorButton");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideMasterButton");

        CC_Interface.Current.RandomIconMoregame();

    }   

    public void HideButton(Notification receivedData)
    {
        btn_IAPSpecialOne.SetActive(false);
    }

    public void HideSeniorButton(Notification receivedData) {
        btn_IAPSenior.SetActive(false);
    }

    public void HideMasterButton(Notification receivedData) {
        btn_IAPMaster.SetActive(false);
    }

    public void HideObjectHard(Notification receivedData)
    {
        btn_IAPHard.SetActive(false);
    }

    void OnDisable()
    {
        // The Unity bool check skips the call when Current is null or destroyed.
        if (CC_Interface.Current) {
            CC_Interface.Current.StopInvokeMoreGame();
        }
    }
}
