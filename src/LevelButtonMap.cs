/*
 * Runs the level map: it registers as the map's progress manager, reads star counts from the saved
 * level list, and handles the map's static selected and reached events. Start picks one entry path
 * from static flags set before the scene loaded. Reaching a level stores it in DataAssistant and
 * opens the level popup after half a second, while FieldData.unable, shared with other code,
 * blocks selection while set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelButtonMap : MonoBehaviour, IMapProgressManager
{
    private bool _isShow;
    /// <summary>
    /// Level number that shows the coming-soon animation instead of a level popup.
    /// </summary>
    public static int LIMIT_LEVEL = 255;
    public static bool reachMapFlag = false; // check if reach
    public static bool worldMapFlag = false;
	public static bool completeFlag;
    public static bool newFlag = false;
    public static bool rewardLuckyWheel = false;
    public static int worldLevel = 1;
    public static int LEVEL_LOSE; // level to lose require
    public static int LEVEL_TIME; // level to time require
    public static int rateAmount = 0;
    private int _levelNumber = 1;
    public int SelectedLevelNumber = 0;
    private int _starsCount = 1;
    public GameObject buttonEffect;
    public GameObject comingSoon;
    public int MAX_LEVEL = 106;

    public LevelButtonMap(){
    }

	public void Awake()
	{
        // Each world caps the map at a fixed level, for example world 2 allows up to 266; any
        // other world value falls back to 1000.
        switch (DataAssistant.main.world) {
            case 1: MAX_LEVEL = 106; break;
            case 2: MAX_LEVEL = 266; break;
            case 3: MAX_LEVEL = 431; break;
            case 4: MAX_LEVEL = 700; break;
            default: MAX_LEVEL = 1000; break;
        }
		LevelsMap.OverrideMapProgressManager(this);
	}

	public void OnEnable()
	{
		// The events are static, so unsubscribing in OnDisable is needed to stop a disabled or
		// destroyed map from still handling them.
		LevelsMap.LevelSelected += OnLevelSelected;
		LevelsMap.LevelReached += OnLevelReached;
	}

	public void OnDisable()
	{
		LevelsMap.LevelSelected -= OnLevelSelected;
		LevelsMap.LevelReached -= OnLevelReached;
	}

	private void OnLevelReached(object sender, LevelReachedEventArgs e)
	{
        Debug.LogWarning("next third Number: " + e.Number);
		Debug.Log(string.Format("Level {0} reached.", e.Number));

        if (e.Number == LIMIT_LEVEL) {
            StartCoroutine(ShowComingSoon());
            return;
        }
        else if (e.Number <= 0)
            return;

        LevelsMap._instance.OnEmitEffectLevel(e.Number, buttonEffect);

        int _level = e.Number;
        DataAssistant.main.level = _level;
        DataAssistant.main.SetLevelProfile(_level);

        StartCoroutine(ShowLevelPopupNone());
    }

	private void OnLevelSelected(object sender, LevelReachedEventArgs e)
	{
        if (FieldData.unable == true)
            return;

       if (LevelsMap.GetIsConfirmationEnabled()) {
            SelectedLevelNumber = e.Number;
            Debug.Log("OnSelectLevel");
            UIServer.main.ShowLevelPopup(SelectedLevelNumber);
        }
	}
    public int LoadLevelStarsCount(int level)
    {
        // Levels are 1-based while the list is 0-based: with five saved entries, level 3 reads
        // levels[2].star and level 6 returns 0.
        return (level <= FieldLevel.main.levels.Count) ? FieldLevel.main.levels[level-1].star : 0;
    }

    public void SaveLevelStarsCount(int level, int starsCount)
    {

    }

    public void ClearLevelProgress(int level)
    {

    }

    private void CompleteAllLevel() {
        List<LevelObj> _levels = FieldLevel.main.levels;
        if (_levels.Count == 0) return;
        for (int i = 0; i < _levels.Count; i++) {
            if (LevelsMap.IsStarsEnabled()) LevelsMap.CompleteLevel(_levels[i].lv, _levels[i].star);
        }
        // Level 1 has no predecessor, so only from level 2 upward is the previous level shown as
        // completed with the button effect.
        if(DataAssistant.main.levelProfile.level >= 2)
            LevelsMap._instance.SetCompleteLevel(DataAssistant.main.levelProfile.level - 1, buttonEffect);
    }
    private void CompleteAllProgress() {
        // Marks levels 1 through 53 complete without a star count.
        for (int i = 1; i < 54; ++i) {
            LevelsMap.CompleteLevel(i);
        }
    }

    void Start () {
		if (completeFlag) {
			LevelsMap._instance.Reset ();
			UIServer.main.ShowPage ("CongratulationPopup");
			// Cleared so the congratulation popup shows only once per flag set.
			completeFlag = false;
		}	
		else
			Initialize ();
    }

	void Initialize()
	{
        comingSoon.SetActive(false);
        // The checks run in priority order and each pass takes one branch, so a lucky-wheel reward
        // wins over the reach and world-map flags, which stay untouched on that pass.
        if (rewardLuckyWheel == true) {
            rewardLuckyWheel = false;
            FreeCoinLuckyUtils.main.ActiveSpin();
            UIServer.main.ShowUniquePage("LuckyWheel");
            LevelsMap._instance.Reset();
            return;
        }

        if (reachMapFlag) {
            if (FieldLevel.main.levels.Count > 0) {
                CompleteAllLevel();
                LevelsMap.GoToLevel(DataAssistant.main.levelProfile.level);
            } else {
                LevelsMap._instance.Reset();
                UIServer.main.ShowLevelPopup(1);
                reachMapFlag = false;
            }
        } else if (worldMapFlag) {
            CompleteAllLevel();
            LevelsMap.GoToLevelWithoutPopup(worldLevel);
            worldMapFlag = false;
        } else {
            LevelsMap._instance.Reset();
        }
    }
    private IEnumerator ShowComingSoon() {
        comingSoon.SetActive(true);
        // Yielding 0 waits one frame, so this polls the animation each frame and re-enables
        // selection only once it stops.
        while (comingSoon.GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        comingSoon.SetActive(false);
        FieldData.unable = false;
    }

    IEnumerator ShowLevel(){
        FieldData.unable = true;
        yield return new WaitForSeconds(1f);
        LevelsMap.GoToLevel(DataAssistant.main.levelProfile.level);
        AudioAssistant.Shot("level_unlock");
        reachMapFlag = false;
    }
    IEnumerator ShowLevelPopupNone() {
        yield return new WaitForSeconds(0.5f);
        UIServer.main.ShowLevelPopup();
        reachMapFlag = false;
    }

    // Update is called once per frame
    void Update(){
    }
}
