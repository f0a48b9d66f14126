/*
 * Progress manager for the loading map: it shows the map at the current level and, when the map
 * reports a level reached, records that level and loads the game scene through LoadingScene a
 * second later. The limit level instead loads the Main scene at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class LoadingButtonMap : MonoBehaviour, IMapProgressManager
{
    private bool _isShow;
    private int _levelNumber = 1;
    public int SelectedLevelNumber = 0;
    private int _starsCount = 1;
    public GameObject buttonEffect;

    public LoadingButtonMap(){
    }

	public void Awake()
	{
		// WaitForSeconds and Invoke delays scale with Time.timeScale, so resetting it to 1 keeps
		// the one-second waits in this class running at real speed.
		Time.timeScale = 1.0f;
		LevelsMap.OverrideMapProgressManager(this);
	}

	public void OnEnable()
	{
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
        if (e.Number == LevelButtonMap.LIMIT_LEVEL) {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            return;
        }
        else if (e.Number <= 0)
            return; 

        LevelsMap._instance.OnEmitEffectLevel(e.Number, buttonEffect);
        GetComponent<AudioSource>().Play ();
        int _level = e.Number;

        DataAssistant.main.level = _level;
        DataAssistant.main.SetLevelProfile(_level);

		// LoadScene is called by name one second later, after the effect and sound have started.
		Invoke("LoadScene", 1f);
    }

	private void LoadScene()
	{
		// Set before LoadScene because LoadingScene reads this static name when it starts the
		// async load.
		LoadingScene.CURRENT_SCENE = "Game";
		FindObjectOfType<LoadingScene> ().LoadScene ();
	}

	private void OnLevelSelected(object sender, LevelReachedEventArgs e)
	{
		if (LevelsMap.GetIsConfirmationEnabled()) {
            SelectedLevelNumber = e.Number;
            UIServer.main.ShowLevelPopup(SelectedLevelNumber);
        }
    }


    public int LoadLevelStarsCount(int level)
    {
        // Same 1-based lookup as the level map: level 3 reads levels[2].star, and levels past the
        // list count give 0.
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
        if(DataAssistant.main.levelProfile.level >= 2)
            LevelsMap._instance.SetCompleteLevel(DataAssistant.main.levelProfile.level - 1, buttonEffect);
    }

    void Start () {
        FindObjectOfType<MapCamera>().OnLoadingMain();
        CompleteAllLevel();
        int _level = DataAssistant.main.level;
        print("lv:" + _level);
        DataAssistant.main.LoadMapAsset(_level);
        StartCoroutine(ShowLevel());
    }

    IEnumerator ShowLevel(){
        yield return new WaitForSeconds(1f);
        LevelsMap.GoToLevel(DataAssistant.main.levelProfile.level);
    }
}
