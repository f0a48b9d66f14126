/*
 * Drives the scene's popup layer. Awake registers this object as the static instance and indexes
 * every CPanel child by name, and indexes each configured page as a set of panel names. ShowPage
 * swaps in a whole page layout, while ShowUniquePage and the shop openers stack one panel over the
 * current one and remember a single previous page that HideCurrent returns to. currentPage and the
 * static FieldData.unable flag are the shared state: opening a page sets the flag, the hide
 * methods clear it, and most click handlers return early while it is set. The Escape handler
 * routes the back key by scene and current page to the matching close path. The lose path
 * schedules a delayed IAP offer chosen from saved preferences and the level.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIServer : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake; the last UIServer to wake overwrites it, and the IAP coroutine
	/// reaches the instance through it.
	/// </summary>
	public static UIServer main;
    public string defaultPage;
    /// <summary>
    /// Each entry names a page and the panel GameObject names that ShowPage turns on together;
    /// every other registered panel is turned off.
    /// </summary>
    public Page[] pages;
    public NotifyUI notifyPopup;
    public GameObject achievePopup;
    public GameObject winPopup;
    public GameObject losePopup;
    public ShufflePanel shufflePanel;
    /// <summary>
    /// Index of the help page, kept in 0..5 by ShowNextHelp, ShowBackHelp and ShowHelpPopup and
    /// appended to "HelpPopup" to form the page name.
    /// </summary>
    public int helpCount = 0;
    
    /// <summary>
    /// Every CPanel under this object, including inactive ones, keyed by its GameObject name;
    /// filled once in ArraysConvertation.
    /// </summary>
    private Dictionary<string, CPanel> dPanels = new Dictionary<string, CPanel>();
    /// <summary>
    /// Page name to a set of panel names; only the keys are read, through ContainsKey, so the bool
    /// values carry nothing.
    /// </summary>
    private Dictionary<string, Dictionary<string, bool>> dPages = new Dictionary<string, Dictionary<string, bool>>();
    /// <summary>
    /// Maps booster ids to the shop popup that OnClick_Booster opens when the player holds none of
    /// that booster; an id missing here makes that lookup throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> shopNames = new Dictionary<int, string>()
    {
        {ConstantObj.MagicBook, "MagicBookPopup" },
        {ConstantObj.MagicCombo, "MagicComboPopup" },
        {ConstantObj.MagicBat, "MagicBatPopup" },
        {ConstantObj.FreeMove, "MagicFreeMovePopup" },
        {ConstantObj.MagicWizard, "MagicWizardPopup" },
        {ConstantObj.MagicWand, "MagicWandPopup" },
        {ConstantObj.Hourglass, "HourglassPopup" }
    };

    /// <summary>
    /// Name of the page or panel on top; empty means nothing is open, which enableUI reports and
    /// HideCurrent uses to decide whether to lift the input block.
    /// </summary>
    public string currentPage = string.Empty;
    /// <summary>
    /// One level of history only: ShowUniquePage and the shop openers store the page they cover
    /// here, ShowPage clears it, and HideCurrent consumes it.
    /// </summary>
    private string previousPage = string.Empty;
    /// <summary>
    /// Guard flags: isInvite stops a second login coroutine while one is polling, isQuitGame and
    /// isQuitMenu let their quit paths run once per instance, and isVideoShow lets
    /// Close_OnClickBuyExtra offer the video only on its first call.
    /// </summary>
    private bool isInvite = false;
    private bool isQuitGame = false;
    private bool isVideoShow = false;
	private bool isQuitMenu = false;

    private static Dictionary<string, int> ur;
    private static Dictionary<string, int> us;
    private static Dictionary<string, int> ut;

    /// <summary>
    /// Serializable so the pages can be edited as a list in the Unity inspector.
    /// </summary>
    [Serializable]
    public struct Page {
        public string name;
        public string[] panels;
    }

    /// <summary>
    /// Runs before any Start, so the static instance and the name lookups exist before other
    /// scripts call ShowPage; the input block is reset so a newly loaded scene starts unblocked.
    /// </summary>
    void Awake()
    {
        main = this;
        FieldData.unable = false;
        ArraysConvertation();
    }

    // Use this for initialization
    void Start () {
   
    }

    // Play Sound
    public void OnSound()
    {
        AudioAssistant.Shot("click");
        Debug.Log("OnSound");
    }
    
    /**
        * Unity ads
        */
	public void ShowAdvertisement()
	{
        SessionAssistant.main.ShowAdvertise();
	}
    
    /**
        * Show Subscription
        */
    public void ShowSubScription()
    {
        OnSound();
        this.ShowPage("SubScriptionPopup");
    }
    
    /// <summary>
    /// ShowShuffle Panel
    /// </summary>
    public void ShowShuffle()
    {
        shufflePanel.SetActive(true);
    }
    
    /// <summary>
    /// Hide Shuffle Panel
    /// </summary>
    public void HideShuffle()
    {
        shufflePanel.SetActive(false);
    }

    /// <summary>
    /// show Achievement Panel
    /// </summary>
    public void OnClick_Achievement()
    {
        // Returns while any page holds the input block, so a second popup cannot open over it.
        if (FieldData.unable)
        {
            return;
        }
        OnSound();
        main.ShowPage("Achievement");
    }

    /// <summary>
    /// show leaderboard panel
    /// </summary>
    public void OnClick_Leaderboard()
    {
        if (FieldData.unable)
        {
            return;
        }
        OnSound();
        main.ShowPage("Leaderboard");
    }

    /// <summary>
    /// Show Info of IAP loading on the UI Popup
    /// </summary>
    public void ShowLoadingIAP()
    {
        // Indexes the panel directly, so a missing "LoadingIAP" child throws; the page state and
        // input block are left as they are.
        dPanels["LoadingIAP"].SetActive(true);
    }

    /// <summary>
    /// Hide  loading message of IAP
    /// </summary>
    public void HideLoadingIAP()
    {
        dPanels["LoadingIAP"].SetActive(false);
        AudioAssistant.Shot("close_popup");
    }

    /// <summary>
    /// Show Special IAP when level passes or failure
    /// </summary>
    public void ShowIAPSpecialOne()
    {
        AudioAssistant.Shot("junior_open");
        ShowPage("IAPSpecialPopup");
    }

    /// <summary>
    /// Show Sernior IAP when level passes or failure
    /// </summary>
    public void ShowIAPSeniorPopup()
    {
        AudioAssistant.Shot("junior_open");
        ShowPage("IAPSeniorPopup");
    }

    /// <summary>
    /// Show Master IAP when level passess or failure
    /// </summary>
    public void ShowIAPMasterPopup()
    {
        AudioAssistant.Shot("junior_open");
        ShowPage("IAPMasterPopup");
    }

    /// <summary>
    /// Show Hard IAP when level passess or failure
    /// </summary>
    public void ShowIAPHardOne()
    {
        AudioAssistant.Shot("junior_open");
        ShowPage("IAPHardPopup");
    }
    
    /// <summary>
    /// Show Achievement panel in menu server
    /// </summary>
    public void ShowAchievement(string tittle, string description)
    {
        achievePopup.GetComponent<NotifyAchievement>().SetActiveALittleBit(tittle, description);
    }
    
    /// <summary>
    /// add invite friend with id
    /// </summary>
    /// <param name="id"></param>
    public void OnClick_CheckInvite(string id)
    {
        // FindObjectOfType returns null when no active InviteFriends exists, and the call on it
        // then throws NullReferenceException.
        FindObjectOfType<InviteFriends>().OnClick_Check(id);
    }
    
    /// <summary>
    /// remove invite friend with id
    /// </summary>
    /// <param name="id"></param>
    public void OnClick_UncheckInvite(string id)
    {
        FindObjectOfType<InviteFriends>().OnClick_Uncheck(id);
    }

    /// <summary>
    /// Login Facebook
    /// </summary>
    public void ShowLoginFB()
    {
        Debug.Log("Show loginFB");
        // ShowUniquePage lays the login panel over the current page rather than replacing it, so
        // HideCurrent later returns to that page.
        ShowUniquePage("FBPopup");
    }

    /// <summary>
    /// Show Inbox
    /// </summary>
    public void ShowInbox()
    {
        ShowPage("MessageBox");
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Close Reward Panel
    /// </summary>
    public void Close_RewardLucky()
    {
        FindObjectOfType<LuckyWheel>().Close_OnClick();
        FindObjectOfType<RewardLuckyUI>().OnClick_Get();
    }

    /// <summary>
    /// Show Free Coin Panel
    /// </summary>
    public void ShowFreeCoin()
    {
        if (FieldData.unable)
        {
            return;
        }
        ShowPage("FreeCoinPopup");
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Show FB Invite Button
    /// </summary>
    public void ShowInviteFB()
    {
        // isInvite stays set while setInitvsGetList polls, so repeated taps during login do
        // nothing.
        if (isInvite)
        {
            return;
        }

        // Logged-out players go through the login coroutine first; logged-in players get the
        // friends page at once.
        if (!FB.IsLoggedIn)
        {
            isInvite = true;
            StartCoroutine(setInitvsGetList());
        }
        else
        {
            ShowPage("Friends");
            AudioAssistant.Shot("open_popup");
        }
    }

    /// <summary>
    /// Starts Facebook init, then polls two PlayerPrefs keys every 0.1 s, both defaulting to 1 when
    /// absent; the loop ends once either one differs from 1. After a further 1 s pause the friends
    /// page opens only if "FBlogout" changed, so a run where only "failedFB" changed shows nothing.
    /// isInvite is cleared at the end on both outcomes.
    /// </summary>
    private IEnumerator setInitvsGetList()
    {
        FB_Controller.main.setInit();
        int iBegin = 1;
        int iFailed = 1;
        while (iBegin == 1 && iFailed == 1)
        {
            yield return new WaitForSeconds(0.1f);
            iBegin = PlayerPrefs.GetInt("FBlogout", 1);
            iFailed = PlayerPrefs.GetInt("failedFB", 1);
        }
        yield return new WaitForSeconds(1f);
        Debug.Log("iBegin:" + iBegin);
        if (iBegin != 1)
        {
            ShowPage("Friends");
            AudioAssistant.Shot("open_popup");
        }
        isInvite = false;
    }

    /// <summary>
    /// Show Login FB Popup
    /// </summary>
    private IEnumerator IShowLoginFB()
    {
        // Waits 0.1 s, so the login popup opens on a later frame.
        yield return new WaitForSeconds(0.1f);
        ShowLoginFB();
    }

    /// <summary>
    /// Update every scene
    /// </summary>
    void Update()
    {
        // Unity reports the Android back button as KeyCode.Escape, so both share this path.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick_Escape();
        }
    }

    /// <summary>
    /// When to click the Escape button or the Back button on Android
    /// </summary>
    public void OnClick_Escape()
    {
        // Back presses during a scene load are ignored.
        if (LoadingScene.isLoading)
        {
            return;
        }
        if (LoadingScene.CURRENT_SCENE == "Menu")
        {
            // In the menu, popups that must be closed through their own buttons ignore back.
            // Others are closed through their component, cleared with HideAll, or popped with
            // HideCurrent to return to what they covered. When no case matches, back opens the
            // quit popup unless a page blocks input.
            switch(currentPage)
            {
                case "PurchasePopup":
                case "LuckyWheel":
                case "FBPopup":
                case "VideoPopupBooster":
                case "RewardPopup":
                case "DailyGift":
                    break;
                case "RewardLucky":
                    Close_RewardLucky();
                    break;
                case "IAPSpecialPopup":
                    FindObjectOfType<IAPSPecialOnePopup>().Cancel_Click();
                    break;
                case "RateUsPopup":
                    FB_Controller.main.CancelRate();
                    break;
                case "DailyPopup":
                case "SubScriptionPopup":
                    FindObjectOfType<SupportDailyPack>().Close_OnClick();
                    break;
                case "HelpPopup0":
                case "HelpPopup1":
                case "HelpPopup2":
                case "HelpPopup3":
                case "HelpPopup4":
                case "HelpPopup5":
                case "WorldSelect":
                case "Friends":
                case "FBFailedPopup":
                case "QuitPopup":
                case "MessageBox":
                case "MoreLives":
                case "ItemStoragePopup":
                case "CongratulationPopup":
                case "NotifySubScription":
                    HideAll();
                    break;
                case "FreeCoinPopup":
                case "ShopPanel":
                case "MagicBookPopup":
                case "MagicComboPopup":
                case "MagicBatPopup":
                case "PushGamePopup":
                    HideCurrent();
                    break;
                case "LevelPopup":
                    FindObjectOfType<LevelInfoUI>().CloseLevelPopup();
                    break;
                default:
                    if (FieldData.unable)
                    {
                        return;
                    }
                    ShowQuitPopup();
                    break;
            }
        }
        else if (LoadingScene.CURRENT_SCENE == "Game")
        {
            // In the game scene, the win/lose, booster, extra-move and video popups close through
            // their own handlers so the session state follows. Help and warning pages clear
            // everything, and stacked panels pop back to the page beneath.
            switch (currentPage)
            {
                case "IAPHardPopup":
                    FindObjectOfType<IAPHardPopup>().Cancel_Click();
                    break;
                case "LevelPopup":
                    FindObjectOfType<LevelInfoUI>().CloseLevelPopup();
                    break;
                case "BlastPopup":
                    OnClick_CloseBlast();
                    break;
                case "DailyPopup":
                case "SubScriptionPopup":
                    FindObjectOfType<SupportDailyPack>().Close_OnClick();
                    break;
                case "LosePopup":
                case "WinPopup":
                    Close_OnClickWinOrLose();
                    break;
                case "WarningPopup":
                    HideAll();
                    break;
                case "MagicWizardPopup":
                case "MagicWandPopup":
                case "MagicBroomPopup":
                case "MagicFreePopup":
                    GamePlayUI.main.CancelBooster();
                    break;
                case "IAPSpecialPopup":
                    FindObjectOfType<IAPSPecialOnePopup>().Cancel_Click();
                    break;
                case "UseExtraMovePopup":
                case "UseExtraTimePopup":
                    Close_OnClickExtra();
                    break;
                case "ExtraMovePopup":
                case "HourglassPopup":
                    Close_OnClickBuyExtra();
                    break;
                case "FBPopup":
                case "ShopPanel":
                case "MoreLives":
                    HideCurrent();
                    break;
                case "VideoPopupMove":
                    Close_OnClickCancelVideo();
                    break;
                case "VideoPopupTime":
                    Close_OnClickCancelVideo();
                    break;
                case "HelpPopup0":
                case "HelpPopup1":
                case "HelpPopup2":
                case "HelpPopup3":
                case "HelpPopup4":
                case "HelpPopup5":
                    HideAll();
                    break;
                default:
                    // The fallthrough checks its conditions in order: while paused (timeScale 0)
                    // nothing happens, an active tutorial is skipped, and an armed booster is
                    // cancelled. A blocking page or an ended game also does nothing; only an open,
                    // running board sends the player home.
                    if (Time.timeScale == 0)
                    {
                        return;
                    }
                    if (Tutorial.main.isActive)
                    {
                        Tutorial.main.Skip_OnClick();
                        return;
                    }
                    if (ControlAssistant.main.useBooster)
                    {
                        GamePlayUI.main.CancelBooster();
                        return;
                    }
                    if (FieldData.unable)
                    {
                        return;
                    }
                    if (ControlAssistant.main.endGame)
                    {
                        return;
                    }
                    AssistantSetting.main.OnClick_Home();
                    break;
            }
        }
        else
        {
            // In any other scene, the reward, leaderboard, achievement, shop and quit pages close,
            // the wheel and daily gift ignore back, and anything else opens the quit popup.
            switch (currentPage)
            {
                case "RewardLucky":
                    Close_RewardLucky();
                    break;
                case "Leaderboard":
                case "Achievement":
                case "ShopPanel":
                case "QuitPopup":
                    HideAll();
                    break;
                case "LuckyWheel":
                case "DailyGift":
                    break;
                default:
                    ShowQuitPopup();
                    break;
            }
        }
    }

    /// <summary>
    /// Builds both lookups once. Dictionary.Add throws ArgumentException on a repeated key, so
    /// panel GameObject names, page names and the panel names within one page must each be unique.
    /// Passing true to GetComponentsInChildren indexes hidden panels too.
    /// </summary>
    private void ArraysConvertation()
    {
        CPanel[] panels = GetComponentsInChildren<CPanel>(true);
        Page page;
        foreach (CPanel panel in panels)
        {
            dPanels.Add(panel.name, panel);
        }
        for (int p = 0; p < pages.Length; p++)
        {
            page = pages[p];
            Dictionary<string, bool> dActives = new Dictionary<string, bool>();
            // A listed name with no matching CPanel is accepted here; ShowPage just never meets it
            // among the dPanels keys.
            for (int pL = 0; pL < page.panels.Length; pL++)
            {
                dActives.Add(page.panels[pL], true);
            }
            dPages.Add(page.name, dActives);
        }
    }

    /// <summary>
    /// Show Panel that is the storage items.
    /// </summary>
    public void ShowStorage()
    {
		if (FieldData.unable)
		{
			return;
		}
		AudioAssistant.Shot("open_popup");
        ShowPage("ItemStoragePopup");
    }

    /// <summary>
    /// Show Panel with custom name
    /// </summary>
    /// <param name="p">Name of the panel</param>
    public void ShowPage(string p)
    {
        // Re-showing the current page does nothing, so its panels are not reset.
        if (currentPage == p)
        {
            return;
        }
        // ShowPage replaces the whole layout, so there is nothing to return to and the history is
        // cleared.
        previousPage = string.Empty;
        currentPage = p;
        foreach (string key in dPanels.Keys)
        {
            // p must be a configured page name or dPages[p] throws KeyNotFoundException. Each
            // registered panel ends up active exactly when the page lists it; for example, a page
            // listing only "QuitPopup" turns every other panel off.
            dPanels[key].SetActive(dPages[p].ContainsKey(key));
        }
        // Set after the layout, so handlers that check FieldData.unable refuse new popups until a
        // hide method clears it.
        FieldData.unable = true;
    }

    /// <summary>
    /// Hide DailyGift Panel.
    /// </summary>
    public void HideDailyGift()
    {
        // Unlike HideCurrent, this lifts the input block unconditionally, even when a previous
        // page is restored.
        FieldData.unable = false;       
        dPanels["DailyGift"].SetActive(false);
        currentPage = previousPage;
        previousPage = string.Empty;
        AudioAssistant.Shot("close_popup");
    }

    /// <summary>
    /// Release the pause and leave the game
    /// </summary>
    public void Release_OnPause()
    {
        // Restores normal time first, because SetPause(true) leaves timeScale at 0. If the game
        // has already ended it takes the win/lose exit; otherwise it quits through
        // QuitOnGame_OnClick, which costs a life.
        Time.timeScale = 1;
        if (ControlAssistant.main.endGame)
        {
            Close_OnClickWinOrLose();
        }
        else
        {
            QuitOnGame_OnClick();
        }
    }
    
    /// <summary>
    /// Continue Playing Game
    /// </summary>
    public void Continue_OnClick()
    {
        Time.timeScale = 1;
        SessionAssistant.main.Continue();
    }

    /// <summary>
    /// Activates a single panel on top of whatever is showing, leaves the others as they are, and
    /// records the covered page so HideCurrent can go back to it. p must be a key in dPanels,
    /// meaning a panel name rather than a page name. A second call with another name overwrites the
    /// history, so only the latest covered page is remembered.
    /// </summary>
    public void ShowUniquePage(string p)
    {
        if (currentPage == p)
        {
            return;
        }
        previousPage = currentPage;
        currentPage = p;
        dPanels[p].SetActive(true);
        FieldData.unable = true;
    }

    /// <summary>
    /// Show the notify popup.
    /// </summary>
    public void ShowNotify(Hashtable hash)
    {
        notifyPopup.SetActive(hash);
    }

    /// <summary>
    /// Hide All Panels such as help,dailroy gift, popup
    /// </summary>
    public void HideAll()
    {
        FieldData.unable = false;
        // Every registered panel is turned off, whichever page showed it; previousPage is left as
        // it is.
        foreach (string key in dPanels.Keys)
        {
            dPanels[key].SetActive(false);
        }
        AudioAssistant.Shot("close_popup");
        currentPage = string.Empty;
    }
    
    /// <summary>
    /// Show Lastest Panel 
    /// </summary>
    public void ShowPreviousPage()
    {
        // previousPage is empty unless ShowUniquePage or a shop opener has set it since the last
        // ShowPage, because ShowPage clears it.
        ShowPage(previousPage);
    }
    
    /// <summary>
    /// Setting the Time.
    /// </summary>
    public void SetPause(bool p)
    {
        // timeScale 0 freezes scaled time, including WaitForSeconds in this class's coroutines;
        // the game-scene Escape fallthrough returns early while it is 0.
        Time.timeScale = p ? 0 : 1;
    }

    public void ShowBottom()
    {
        
    }

    public void CloseBottom()
    {
        
    }

    /// <summary>
    /// Show the Panel More Lives.
    /// </summary>
    public void ShowMoreLives()
    {
        // No popup opens when LifeCounter is exactly 5.
        if (LivesUtil.LifeCounter == 5)
        {
            return;
        }
        if (FieldData.unable)
        {
            return;
        }
        ShowPage("MoreLives");
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Show Rewards panel
    /// </summary>
    public void ShowRewards()
    {
        if (FieldData.unable)
        {
            return;
        }
        ShowPage("DailyGift");
        AudioAssistant.Shot("open_popup");
        // InitializePopup runs after ShowPage has activated the DailyGift panel.
        DailyGift.main.InitializePopup();
    }

    /// <summary>
    /// Show Popup exit game
    /// </summary>
    public void ShowQuitPopup()
    {
        ShowPage("QuitPopup");
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Do exit Game when press Quit Game on Popup QuitGame.
    /// </summary>
    public void OnClick_QuitGame()
    {
        Application.Quit();
    }
    
    public void ShowDoubtThat()
    {
        
    }

    /// <summary>
    /// Show Warning Popup
    /// </summary>
    public void ShowWarningPopup()
    {
        ShowPage("WarningPopup");
        AudioAssistant.Shot("open_popup");
        // Besides showing the warning page, this fills in the lose screen through RequestLose.
        RequestLose();
    }
    
    /// <summary>
    /// Show Next Help Page
    /// </summary>
    public void ShowNextHelp()
    {
        // Wraps forward: from 5, helpCount becomes 6 and then 6 % 6 = 0.
        helpCount++;
        helpCount = helpCount % 6;
        ShowPage("HelpPopup" + helpCount);
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Close Current Panel doesn't hide all the panels
    /// </summary>
    public void HideCurrent()
    {
        // Does nothing when currentPage is not a registered panel name, for example when it is
        // empty. Shop and unique popups pass this check because they are recorded under their
        // panel name.
        if (!dPanels.ContainsKey(currentPage))
        {
            return;
        }
        dPanels[currentPage].SetActive(false);
        // Pops one level: the covered page becomes current again and the history is emptied, so a
        // second HideCurrent hides that page as well if it is a panel name.
        currentPage = previousPage;
        previousPage = string.Empty;
        AudioAssistant.Shot("close_popup");
        // The input block is lifted only when nothing is left on top; for example, a panel stacked
        // on LosePopup returns to LosePopup and input stays blocked.
        if (currentPage == string.Empty)
        {
            FieldData.unable = false;
        }
    }
   

    /// <summary>
    /// Hide Hard IAP Popup 
    /// </summary>
    public void HideHardPopup()
    {
        // The guard checks currentPage, but the panel hidden here is always IAPHardPopup, and the
        // top page becomes LosePopup whatever was covered.
        if (!dPanels.ContainsKey(currentPage))
        {
            return;
        }
        dPanels["IAPHardPopup"].SetActive(false);
        previousPage = string.Empty;
        AudioAssistant.Shot("close_popup");
        currentPage = "LosePopup";
    }
    
    /// <summary>
    /// Hide Junior IAP Popup
    /// </summary>
    public void HideIAPSpecialOnePopup()
    {
        if (!dPanels.ContainsKey(currentPage))
        {
            return;
        }
        dPanels["IAPSpecialPopup"].SetActive(false);
        previousPage = string.Empty;
        AudioAssistant.Shot("close_popup");
        // Picks the page recorded as current by level: exactly at LevelToBeginJuniorPack it is
        // WinPopup, at any other level LosePopup. Only currentPage changes; no panel is reopened.
        if (DataAssistant.main.levelProfile.level == CC_Interface.Current.LevelToBeginJuniorPack)
        {
            currentPage = "WinPopup";
        }
        else
        {
            currentPage = "LosePopup";
        }
    }

    /// <summary>
    /// Hide Senior IAP Popup
    /// </summary>
    public void HideIAPSeniorPopup()
    {
        if (!dPanels.ContainsKey(currentPage))
        {
            return;
        }
        dPanels["IAPSeniorPopup"].SetActive(false);
        previousPage = string.Empty;
        AudioAssistant.Shot("close_popup");
        // Same rule, checked against LevelToBeginSeniorPack.
        if (DataAssistant.main.levelProfile.level == CC_Interface.Current.LevelToBeginSeniorPack)
        {
            currentPage = "WinPopup";
        }
        else
        {
            currentPage = "LosePopup";
        }
    }

    /// <summary>
    /// Hide Master IAP Popup
    /// </summary>
    public void HideIAPMasterPopup()
    {
        if (!dPanels.ContainsKey(currentPage))
        {
            return;
        }
        dPanels["IAPMasterPopup"].SetActive(false);
        previousPage = string.Empty;
        AudioAssistant.Shot("close_popup");
        // Same rule, checked against LevelToBeginMasterPack.
        if (DataAssistant.main.levelProfile.level == CC_Interface.Current.LevelToBeginMasterPack)
        {
            currentPage = "WinPopup";
        }
        else
        {
            currentPage = "LosePopup";
        }
    }

    public bool enableUI()
    {
        // True only when no page or panel is recorded as current. The FieldData.unable flag is
        // separate and can differ; for example, the shop openers set currentPage without setting
        // it.
        return currentPage == string.Empty;
    }
    
    /// <summary>
    /// Close FB Popup connection
    /// </summary>
    public void OKFBPopup()
    {
        // Facebook init runs before the popup is popped with HideCurrent.
        FB_Controller.main.setInit();
        HideCurrent();
    }

    /// <summary>
    /// Show Back Help Page
    /// </summary>
    public void ShowBackHelp()
    {
        // Moves back through help pages 0..5, wrapping: 0 -> 5.
        helpCount--;
        // C# % keeps the sign of the dividend, so -1 % 6 stays -1; adding 6 first gives (-1 + 6) %
        // 6 = 5.
        helpCount = (helpCount + 6) % 6;
        ShowPage("HelpPopup" + helpCount);
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Show Help PAge
    /// </summary>
    public void ShowHelpPopup()
    {
        // Always starts from the first help page.
        helpCount = 0;
        ShowPage("HelpPopup" + helpCount);
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Show Select World Page
    /// </summary>
    public void ShowWorldSelect()
    {
        if (FieldData.unable)
        {
            return;
        }
        ShowPage("WorldSelect");
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Show Level Popup 
    /// </summary>
    /// <param name="level">Level Number</param>
    public void ShowLevelPopup(int level)
    {
        // The level number and its profile are stored before the page opens.
        DataAssistant.main.level = level;
        DataAssistant.main.SetLevelProfile(level);
        ShowPage("LevelPopup");
        AudioAssistant.Shot("open_popup");
    }
    
    /// <summary>
    /// Show Lucky wheel for reward player.
    /// </summary>
    public void ShowLuckyWheel()
    {
        if (FieldData.unable)
        {
            return;
        }
        LuckyWheel();
    }
    
    /// <summary>
    /// Show Lucky Wheel 
    /// </summary>
    public void LuckyWheel()
    {
        // Unity's bool conversion treats a missing or destroyed FreeCoinLuckyUtils as false, so
        // without one the wheel opens; with one, the wheel is blocked while its unable flag is
        // set. Unlike ShowLuckyWheel, this method does not check FieldData.unable.
        if (FreeCoinLuckyUtils.main && FreeCoinLuckyUtils.main.unable)
        {
            return;
        }
        ShowPage("LuckyWheel");
        AudioAssistant.Shot("open_popup");
    }
    
    /// <summary>
    /// Show Level Popup
    /// </summary>
    public void ShowLevelPopup()
    {
        ShowPage("LevelPopup");
    }
    
    /// <summary>
    /// Show LevelPopup if The user click next on Win Popup
    /// </summary>
    public void ShowLevelPopupByNext()
    {
        Debug.Log("ShowNext");
        ShowPage("LevelPopup");
    }
    
    /// <summary>
    /// Show Win Popup
    /// </summary>
    public void ShowWinPopup()
    {
        // Resets IAPSpecialOne.loop to false on each win, and ShowPopupIAPForWait reads it on the
        // next loss; LevelButtonMap.rateAmount goes up by one per call.
        FieldAssistant.main.ChangeCamera();
        IAPSpecialOne.loop = false;
        ShowPage("WinPopup");
        FindObjectOfType<WinStar>().ShowWinPopup();
        LevelButtonMap.rateAmount++;
    }

    /// <summary>
    /// Show Lose Popup and go to the world map.
    /// </summary>
    public void OnClick_NextWorld()
    {
        // Shows the lose page layout, then updates the world and returns to the map.
        ShowPage("LosePopup");
        FieldLevel.main.UpdateWorld();
        DataAssistant.main.OnSelectMap();
    }
    
    /// <summary>
    /// Show Lose Popup
    /// </summary>
    /// <param name="target">Target type</param>
    public void ShowLosePopup(FieldTarget target)
    {
        // ChangeCamera runs first, then the lose page and its content; the IAP offer is scheduled
        // last and appears 2 s later if one applies.
        FieldAssistant.main.ChangeCamera();
        ShowPage("LosePopup");
        FindObjectOfType<LoseUI>().ShowLosePopup(target);
		ShowPopupIAP();
    }
    
    /// <summary>
    /// Show IAP Popup
    /// </summary>
    public void ShowPopupIAP()
    {
        // Started by name, so the string must match the coroutine method; StopCoroutine with the
        // same string can cancel it.
        StartCoroutine("ShowPopupIAPForWait");
    }

    /// <summary>
    /// Chooses at most one IAP offer after a loss and shows it 2 s later with ShowUniquePage, so it
    /// sits over the lose page; nothing is shown below LevelToBeginJuniorPack. While "FreeBooster2"
    /// is 0 (its default), it offers the special pack, or at level 31 with "FreeBooster3" at 0 the
    /// hard pack, depending on IAPSpecialOne.number and loop. Otherwise it tries the hard pack at
    /// level 31, then the senior or master pack according to which of "FreeBooster4" and
    /// "FreeBooster5" is still 0.
    /// </summary>
    private IEnumerator ShowPopupIAPForWait()
    {
        if (DataAssistant.main.levelProfile.level < CC_Interface.Current.LevelToBeginJuniorPack)
        {
            yield break;
        }
        if (PlayerPrefs.GetInt("FreeBooster2", 0) == 0)
        {
            print ("number special: " + IAPSpecialOne.number + ":" + IAPSpecialOne.loop);
            // A number of 3 or more shows the special pack, and 1 shows it only when loop is
            // false. A number of 2, or 1 with loop true, falls to the hard-pack check, and 0 shows
            // nothing.
            if (IAPSpecialOne.number >= 3 || (IAPSpecialOne.number == 1 && IAPSpecialOne.loop == false))
            {
                yield return new WaitForSeconds(2f);
                UIServer.main.ShowUniquePage("IAPSpecialPopup");
            }
            else if (IAPSpecialOne.number == 2 || (IAPSpecialOne.number == 1 && IAPSpecialOne.loop == true))
            {
                if (DataAssistant.main.levelProfile.level == 31 && PlayerPrefs.GetInt("FreeBooster3", 0) == 0)
                {
                    yield return new WaitForSeconds(2f);
                    UIServer.main.ShowUniquePage("IAPHardPopup");
                    // In this class the flag is set only here, after the hard popup is shown from
                    // the FreeBooster2 branch.
                    MenuAssistant.isShowIAPSpecial = true;
                }
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("FreeBooster3", 0) == 0 && DataAssistant.main.levelProfile.level == 31)
            {
                // Uses IAPSpecialOne.times rather than number; && binds tighter than ||, so the
                // test is times >= 3, or times == 1 with loop false.
                if (IAPSpecialOne.times >= 3 || IAPSpecialOne.times == 1 && IAPSpecialOne.loop == false)
                {            
                    yield return new WaitForSeconds(2f);
                    UIServer.main.ShowUniquePage("IAPHardPopup");
                    // Ends here, so the senior or master offer cannot follow the hard one.
                    yield break;
                }
            }   
            // The senior pack is offered while "FreeBooster4" is 0, and the master pack is
            // considered only once that key is nonzero; each also needs the level at or above its
            // threshold.
            if (PlayerPrefs.GetInt("FreeBooster4", 0) == 0)
            {                    
                if (IAPSpecialOne.number >= 3 || (IAPSpecialOne.number == 1 && IAPSpecialOne.loop == false))
                {
                    if (DataAssistant.main.levelProfile.level >= CC_Interface.Current.LevelToBeginSeniorPack)
                    {
                        yield return new WaitForSeconds(2f);
                        UIServer.main.ShowUniquePage("IAPSeniorPopup");
                    }
                }
            }
            else if (PlayerPrefs.GetInt("FreeBooster5", 0) == 0)
            { 
                if (IAPSpecialOne.number >= 3 || (IAPSpecialOne.number == 1 && IAPSpecialOne.loop == false))
                {
                    if (DataAssistant.main.levelProfile.level >= CC_Interface.Current.LevelToBeginMasterPack)
                    {
                        yield return new WaitForSeconds(2f);
                        UIServer.main.ShowUniquePage("IAPMasterPopup");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Show Lose Popup
    /// </summary>
    public void ShowLosePopup()
    {
        FieldAssistant.main.ChangeCamera();
        ShowPage("LosePopup");
        FindObjectOfType<LoseUI>().ShowLosePopup();
		ShowPopupIAP();
    }
    
    /// <summary>
    /// Quit Game On Play when it click quit
    /// </summary>
    public void QuitOnGame_OnClick()
    {
        // Leaving mid-level costs a life before the session is closed and gameplay is left.
        FieldData.main.SubtractLive();
        SessionAssistant.main.AddIAPUntities();
        DataAssistant.main.QuitGamePlay();
    }

    /// <summary>
    /// Play Game On Play when it click retry
    /// </summary>
    public void RetryOnGame_OnClick()
    {
        FieldData.main.SubtractLive();
        SessionAssistant.main.AddIAPUntities();
        DataAssistant.main.TryAgain();
    }

    /// <summary>
    /// Show Lose popup
    /// </summary>
    private static void RequestLose()
    {
        // Levels with the EAT_5_SNAILS target use the no-argument lose screen, and every other
        // target passes itself. The method can be static because it works only through
        // FindObjectOfType and DataAssistant.main.
        FieldTarget target = DataAssistant.main.levelProfile.target;
        if (target == FieldTarget.EAT_5_SNAILS)
        {
            FindObjectOfType<LoseUI>().ShowLosePopup();
        } 
        else
        {   
            FindObjectOfType<LoseUI>().ShowLosePopup(target);
        }
    }

    /// <summary>
    /// Show IAP Coin Popup
    /// </summary>
    public void ShowSaleOff()
    {
        ShowCoinShopPopup();
        AudioAssistant.Shot("open_popup");
    }
    
    /// <summary>
    /// Button close trap popup
    /// </summary>
    public void OnClick_CloseBlast()
    {
        // Resets the blast timer, then shows the lose popup through SessionAssistant, choosing the
        // overload by target in the same way as RequestLose.
        SessionAssistant.main.ResetBlastTimer();
        if (DataAssistant.main.levelProfile.target == FieldTarget.EAT_5_SNAILS)
        {
            SessionAssistant.main.ShowLosePopup();
        }
        else
        {
            SessionAssistant.main.ShowLosePopup(DataAssistant.main.levelProfile.target);
        }  
    }

    /// <summary>
    /// show IAP coin popup and active coin pan 
    /// </summary>
    public void ShowCoinShopPopup()
    {
        // Works like ShowUniquePage for the shop panel, but without setting the input block. If
        // the shop is already on top, it only switches to the coin pane. The switch runs only when
        // the shop GameObject is active after SetActive.
        string p = "ShopPanel";
        if (currentPage == p)
        {
            if (dPanels[p].gameObject.activeSelf)
            {
                FindObjectOfType<ShopPanelUtil>().OnCoinPane();
            }
            return;
        }
        previousPage = currentPage;
        currentPage = p;
        dPanels[p].SetActive(true);
        if (dPanels[p].gameObject.activeSelf)
        {
            FindObjectOfType<ShopPanelUtil>().OnCoinPane();
        }
        AudioAssistant.Shot("open_popup");
    }
   
    /// <summary>
    /// Show IAP Booster Popup
    /// </summary>
    /// <param name="id">booster id</param>
    public void ShowBoosterShopPopup(int id)
    {
        string p = "ShopPanel";
        if (currentPage == p)
        {
            if (dPanels[p].gameObject.activeSelf)
            {
                FindObjectOfType<ShopPanelUtil>().OnBoosterPane();
            }
            // Centres on the requested booster on both the reopen path and the first-open path.
            FindObjectOfType<BoosterPane>().CenterToItem(id);
            return;
        }        
        previousPage = currentPage;
        currentPage = p;
        dPanels[p].SetActive(true);
        if (dPanels[p].gameObject.activeSelf)
        {
            FindObjectOfType<ShopPanelUtil>().OnBoosterPane();
        }       
        AudioAssistant.Shot("open_popup");
        FindObjectOfType<BoosterPane>().CenterToItem(id);
    }
    
    /// <summary>
    /// Show Shop Popup
    /// </summary>
    public void ShowShopPanel()
    {
        // Clearing currentPage first means the comparison below never matches, so the shop layout
        // is applied even when the shop is already showing. Like ShowPage, it hides every panel
        // the shop page does not list and clears the history, but it leaves FieldData.unable
        // unchanged.
        currentPage = string.Empty;
        string p = "ShopPanel";
        if (currentPage == p)
        {
            return;
        }
        previousPage = string.Empty;
        currentPage = p;
        foreach (string key in dPanels.Keys)
        {
            dPanels[key].SetActive(dPages[p].ContainsKey(key));
        }
        FindObjectOfType<ShopPanelUtil>().OnCoinPane();
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// Hide Shop Popup
    /// </summary>
    public void HideShopPanel()
    {
        HideCurrent();
    }
    
    /// <summary>
    /// Play game
    /// </summary>
    public void Play_Onclick()
    {
        // With zero lives, the lives popup is stacked over the current page instead of loading the
        // level; this bypasses ShowMoreLives and its checks.
        if (LivesUtil.LifeCounter == 0)
        {
            ShowUniquePage("MoreLives");
            AudioAssistant.Shot("open_popup");
            return;
        }
        LivesUtil.main.loadlevel();
        if (LoadingScene.CURRENT_SCENE == "Menu")
        {
            // The lucky-wheel utility loads only from the menu scene.
            FreeCoinLuckyUtils.main.loadlevel();
        }
        DataAssistant.main.LoadLevel();
    }

    /// <summary>
    /// play again on Pause Menu
    /// </summary>
    public void TryAgain_OnClick()
    {
        // Sets the input block before the retry starts.
        FieldData.unable = true;
        DataAssistant.main.TryAgain();
    }

    /// <summary>
    /// Go to next level in the gameplay scene
    /// </summary>
    public void Next_OnClick()
    {
        DataAssistant.main.NextLevel();
        // Here the input block is set after NextLevel is called, the reverse order of
        // TryAgain_OnClick.
        FieldData.unable = true;
    }
    
    public void OnClick_World()
    {
        FieldLevel.main.UpdateWorld();
        DataAssistant.main.OnSelectMap();
    }
    
    /// <summary>
    /// retry button on game scene
    /// </summary>
    public void Retry_OnClick()
    {
        DataAssistant.main.TryAgain();
    }
    
    /// <summary>
    /// close the win popup or lose popup
    /// </summary>
    public void Close_OnClickWinOrLose()
    {
        // isQuitGame is set on the first call and nothing in this class clears it, so repeated
        // taps or a later Escape cannot start QuitGamePlay twice on this instance.
        if (isQuitGame)
        {
            return;
        }
        FieldData.unable = false;
        isQuitGame = true;
        DataAssistant.main.QuitGamePlay();
    }
    
    /// <summary>
    /// show popup ad ask the use to watch video to get order move.
    /// </summary>
    public void ShowVideoMovePopup()
    {
        ShowUniquePage("VideoPopupMove");
        AudioAssistant.Shot("open_popup");
    }
    
    /// <summary>
    /// show pop up ad ask the uesr to wath video to get extra time.
    /// </summary>
    public void ShowVideoTimePopup()
    {
        ShowUniquePage("VideoPopupTime");
        AudioAssistant.Shot("open_popup");
    }

    /// <summary>
    /// when the extra time ran out on game gameplay
    /// </summary>
    public void Close_OnClickExtra()
    {
        SessionAssistant.main.CloseExtra();
    }

    /// <summary>
    /// close panel in game gameplay
    /// </summary>
    public void Close_OnClickCancelVideo()
    {
        Close_OnClickExtra();
    }

    /// <summary>
    /// click cancel buy extra extra time when the extra time running on game play
    /// </summary>
    public void Close_OnClickBuyExtra()
    {
        Debug.Log("user_type:" + ClassifyAssistant.main.user_type + ":" + FieldData.Number_Flag);
        int loseTimesToWatchVideo = ClassifyAssistant.main.LoseTimesToWatchVideo;
        // The video is offered only when all three conditions hold; for example, Number_Flag 3,
        // LoseTimesToWatchVideo 2, LOSE_VIDEO 2 and Limit_Flag 1 pass, while LOSE_VIDEO 0 never
        // does. ORDER mode gets the move video and other modes the time video.
        if (FieldData.Number_Flag >= loseTimesToWatchVideo && ClassifyAssistant.main.LOSE_VIDEO != 0 && ClassifyAssistant.main.LOSE_VIDEO > FieldData.Limit_Flag)
        {
            // isVideoShow is set at the end of every call, so on any later call this method closes
            // the extra offer instead of showing the video again.
            if (isVideoShow)
            {
                SessionAssistant.main.CloseExtra();
                return;
            }
            if (DataAssistant.main.levelProfile.gameMode == GameMode.ORDER)
            {
                ShowVideoMovePopup();
            }
            else
            {
                ShowVideoTimePopup();
            }
        }
        else
        {
            SessionAssistant.main.CloseExtra();
        }
        isVideoShow = true;
    }

    public void QuitApplication_OnClick()
    {
        // In scene number 0, all panels are hidden and the application exits; in any other scene,
        // gameplay is left instead.
        if (DataAssistant.SceneNumber == 0)
        {
            HideAll();
            Application.Quit();
        }
        else
        {
            DataAssistant.main.QuitGamePlay();
        }
    }

	/// <summary>
	/// Quit Gameplay and back to main menu.
	/// </summary>
	public void QuitMainScene()
	{
		// Runs once per instance: sets the scene name and the input block, then starts the map
		// camera's loading and the scene load.
		if (isQuitMenu)
		{
			return;
		}
		LoadingScene.CURRENT_SCENE = "Main";
		FieldData.unable = true;
		FindObjectOfType<MapCamera>().OnLoading();
		FindObjectOfType<LoadingScene>().LoadScene();
		isQuitMenu = true;
	}
    
    public void OnClick_Booster(GameObject obj)
    {
        // The booster id is the text after the first underscore in the object's name, so
        // "Booster_3" gives 3; a name without an underscore, or with non-numeric text there,
        // throws.
        int boosterId = int.Parse(obj.name.Split(new char[] {'_'})[1]);
        BoosterObj tempBooster = new BoosterObj(boosterId, 1);
        // Containment uses BoosterObj equality against a new object with count 1. If the booster
        // is held, its selection is toggled and saved under "N" plus the id as 1 or 0; otherwise
        // its shop popup from shopNames is stacked over the current page.
        if (FieldData.main.boosters.Contains(tempBooster))
        {
            obj.transform.GetComponent<NumberUI>().Show();
            DataAssistant.main.boosters[boosterId] = !DataAssistant.main.boosters[boosterId];
            PlayerPrefs.SetInt("N" + boosterId, DataAssistant.main.boosters[boosterId] ? 1 : 0);
        }
        else
        {
            AudioAssistant.Shot("open_popup");
            ShowUniquePage(shopNames[boosterId]);
        }
    }
    
    public void OnClick_UseExtraMove(GameObject obj)
    {
        // Here the number after the underscore is the amount requested, so "Extra_5" asks for 5
        // moves. The move is used only when the held count, found by id, is at least that amount;
        // otherwise the buy popup opens.
        int tempExtra = int.Parse(obj.name.Split(new char[] { '_' })[1]);
        BoosterObj tempBooster = new BoosterObj(ConstantObj.ExtraMove, tempExtra);
        if (FieldData.main.boosters.Contains(tempBooster))
        {
            if (tempExtra <= FieldData.main.boosters.Find(x => x.id == tempBooster.id).number)
            {
                SessionAssistant.main.UseExtraMove(tempBooster);
            }
            else
            {
                ShowUniquePage("ExtraMovePopup");
            }
        }
        else
        {
            ShowUniquePage("ExtraMovePopup");
        }
    }
    
    public void OnClick_UseExtraTime(GameObject obj)
    {
        Debug.Log("OnClick use extra time");
        int tempExtra = int.Parse(obj.name.Split(new char[] { '_' })[1]);
        // Same rule as OnClick_UseExtraMove, applied to the hourglass booster and HourglassPopup.
        BoosterObj tempBooster = new BoosterObj(ConstantObj.Hourglass, tempExtra);
        Debug.Log(FieldData.main.boosters.Contains(tempBooster) + " : Contain");
        if (FieldData.main.boosters.Contains(tempBooster))
        {
            if (tempExtra <= FieldData.main.boosters.Find(x => x.id == tempBooster.id).number)
            {
                SessionAssistant.main.UseExtraTime(tempBooster);   
            }
            else
            {
                ShowUniquePage("HourglassPopup");
            }
        }
        else
        {
            ShowUniquePage("HourglassPopup");
        }
    }
}
