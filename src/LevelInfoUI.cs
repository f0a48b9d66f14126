/*
 * Fills the level-start popup each time it is enabled. OnEnable reads the current level profile to
 * set the difficulty label and background, the stars or target score, owned booster counts, slot
 * masks and target icon. It then either forces the bat tutorial slot on and returns, or restores
 * selections from PlayerPrefs, and finally schedules OnSound. UpdateInfo, registered in Start,
 * marks a booster selected when notified. Clicks on booster slots are passed on only when the
 * level allows boosters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LevelInfoUI : MonoBehaviour {
	public Text tittle;
	public GameObject[] starObjects;
	public Text scoreText;
	public Text hard;
	public GameObject infoObject;
	public GameObject[] boosterMasks;
	public GameObject[] numberObjects;
	public GameObject[] addObjects;
	public GameObject target;
	public Image bg;
	public Sprite[] targetSprites;
	public Sprite[] bgs;
	public Sprite[] modeSprites;
    /// <summary>
    /// Level numbers for the two difficulty labels. The hard list is tested first, and these lists
    /// also decide whether OnSound plays.
    /// </summary>
    private List<int> m_hardLevelList = new List<int>{17, 19, 34, 43, 44, 65, 68, 73, 81, 92, 97, 100, 109, 116, 121, 129, 135, 146, 148, 159, 162, 163, 212, 226, 242};
	private List<int> m_supperhardLevelList = new List<int>{31, 38, 41, 60, 75, 78, 88, 90, 101, 104, 105, 110, 115, 120, 125, 127, 136, 139, 157, 225 , 238};

	private bool batTutorial = false;
	private int lv;
	// Use this for initialization
	void OnEnable(){
		lv = DataAssistant.main.levelProfile.level;
        if (m_hardLevelList.Contains (lv)) {
            hard.text = "Hard Level";
			infoObject.GetComponent<Animation>().Play("info_level");
            // bgs is indexed 0 normal, 1 hard, 2 super hard.
            bg.sprite = bgs[1];
		}
        else if (m_supperhardLevelList.Contains (lv)) {
            hard.text = "Super Hard Level";
			infoObject.GetComponent<Animation>().Play("info_level");
            bg.sprite = bgs[2];
		} else {
			hard.text = "Select Boosters";
			bg.sprite = bgs[0];
			infoObject.GetComponent<Animation>().Play("normal_level");
		}

		tittle.text = "Level " + lv.ToString();
		for (int i = 0; i < 3; i++) {
			starObjects[i].SetActive(false);
		}

		// levels is indexed by level minus one, e.g. level 5 reads levels[4]. Only levels up to
		// the player's current level have a record; others show the first-star score instead.
		if (lv <= FieldLevel.main.level && FieldLevel.main.levels.Count != 0) {
			LevelObj tmp = FieldLevel.main.levels[lv - 1];
			// A record with more than three stars would overrun starObjects.
			for (int i = 0; i < tmp.star; i++) {
				starObjects[i].SetActive(true);
			}
			scoreText.text = "Highscore: " + tmp.highScore.ToString();
		}
		else{
			scoreText.text = "Target: " + DataAssistant.main.levelProfile.firstStarScore.ToString();
		}

		for (int i = 0; i < 3; i++) {
			// Slot object names end in "_<booster id>". Owned boosters show their count and are
			// reset to unselected in DataAssistant; unowned ones show the add button.
			int id = int.Parse(numberObjects[i].name.Split('_')[1]);

			BoosterObj tmp = new BoosterObj(id, 1);
			if (FieldData.main.boosters.Contains(tmp)) {
				addObjects[i].SetActive(false);
				numberObjects[i].SetActive(true);
				numberObjects[i].GetComponent<NumberUI>().Hide();
				numberObjects[i].transform.Find("Text").GetComponent<Text>().text = FieldData.main.boosters.Find(delegate(BoosterObj b){return b.id == id;}).number.ToString();

				DataAssistant.main.boosters[id] = false;
			}else{
				addObjects[i].SetActive(true);
				numberObjects[i].SetActive(false);
			}
		}

		if (DataAssistant.main.levelProfile.addBooster) {
			for (int i = 0; i < 3; i++) {
				this.boosterMasks[i].SetActive(false);
			}
		}else{
			for (int i = 0; i < 3; i++) {
				this.boosterMasks[i].SetActive(true);
			}
		}

		int intTarget = (int)DataAssistant.main.levelProfile.target;
		// The target enum's integer value indexes targetSprites, so the sprite order must follow
		// the enum order.
		target.GetComponent<Image>().sprite = targetSprites[intTarget];

		// Turn On Lock Boster
		batTutorial = false;
		bool isTutorialLevel = FieldData.main.isTutorial ();
        bool isLevelTen = DataAssistant.main.levelProfile.level == 10 ? true : false;
		// getBooster returning -1 is treated as not owned.
		bool ownsBat = FieldData.main.getBooster (ConstantObj.MagicBat) != -1 ? true : false;
		batTutorial = isTutorialLevel && isLevelTen && ownsBat;
		
		// On the tutorial's level 10 with the bat owned, slot 2 is unmasked and the bat
		// preselected even if the level disallows boosters. The early return skips the PlayerPrefs
		// restore and the OnSound call.
		if (batTutorial) {
			this.addObjects[2].SetActive(false);
			this.numberObjects[2].SetActive(true);
			this.boosterMasks[2].SetActive (false);
			this.numberObjects[2].GetComponent<NumberUI>().Show();
			DataAssistant.main.boosters[ConstantObj.MagicBat] = true;
			return;
		}

		// End Turn On
		if (DataAssistant.main.levelProfile.addBooster) {
			// Slots map 0 MagicBook, 1 MagicCombo, 2 MagicBat. Each is reselected only when owned
			// and its PlayerPrefs flag is 1; a missing key counts as 0.
			if(FieldData.main.boosters.Contains(new BoosterObj(ConstantObj.MagicBook, 1)) && PlayerPrefs.GetInt("N1", 0) == 1){
				addObjects[0].SetActive(false);
				numberObjects[0].SetActive(true);
				numberObjects[0].GetComponent<NumberUI>().Show();
				DataAssistant.main.boosters[ConstantObj.MagicBook] = true;
			}

			if(FieldData.main.boosters.Contains(new BoosterObj(ConstantObj.MagicCombo, 1)) && PlayerPrefs.GetInt("N5", 0) == 1){
				addObjects[1].SetActive(false);
				numberObjects[1].SetActive(true);
				numberObjects[1].GetComponent<NumberUI>().Show();
				DataAssistant.main.boosters[ConstantObj.MagicCombo] = true;
			}

			if(FieldData.main.boosters.Contains(new BoosterObj(ConstantObj.MagicBat, 1)) && PlayerPrefs.GetInt("N6", 0) == 1){
				addObjects[2].SetActive(false);
				numberObjects[2].SetActive(true);
				numberObjects[2].GetComponent<NumberUI>().Show();
				DataAssistant.main.boosters[ConstantObj.MagicBat] = true;
			}
		}

		// Delayed so the sound starts after the popup animation begins.
		Invoke("OnSound", 0.3f);
	}

    public void OnSound()
    {
		if (m_hardLevelList.Contains (lv) || m_supperhardLevelList.Contains (lv))
        {
			AudioAssistant.Shot("startGame");
		}
	}
	void Start(){
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateInfo");
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void Play_OnClick () {
		UIServer.main.Play_Onclick ();
	}

	/// <summary>
	/// Outside the Menu scene the popup closes through the win/lose close handler; in the menu
	/// every page is hidden.
	/// </summary>
	public void CloseLevelPopup(){
		if (LoadingScene.CURRENT_SCENE != "Menu") {
			UIServer.main.Close_OnClickWinOrLose();
		}else{
			UIServer.main.HideAll();
		}
	}

	public void OnClick_Booster(GameObject obj){
		// "N_6" is the bat slot, clickable during the bat tutorial even when the level disallows
		// boosters. Other blocked clicks show a locked notice with key "3" false.
		if (DataAssistant.main.levelProfile.addBooster || (batTutorial && obj.name == "N_6")) {
			UIServer.main.OnClick_Booster(obj);
			return;
		}

		Hashtable data = new Hashtable ();
		data.Add ("1", "Booster locked");
		data.Add ("2", "This booster is not available yet! Keep playing to unlock it!");
		data.Add ("3", false);
		
		UIServer.main.ShowNotify (data);
	}

	/// <summary>
	/// The booster id arrives boxed under key "0" and is unboxed as int. It selects the matching
	/// slot like the PlayerPrefs block in OnEnable, but without the PlayerPrefs check, and only
	/// when the level allows boosters.
	/// </summary>
	public void UpdateInfo(Notification receivedData){
		int boosterId = (int)receivedData.data ["0"];
		if (DataAssistant.main.levelProfile.addBooster)
        {
			if(boosterId == ConstantObj.MagicBook){
				addObjects[0].SetActive(false);
				numberObjects[0].SetActive(true);
				numberObjects[0].GetComponent<NumberUI>().Show();
				DataAssistant.main.boosters[ConstantObj.MagicBook] = true;
			}
			
			if(boosterId == ConstantObj.MagicCombo){
				addObjects[1].SetActive(false);
				numberObjects[1].SetActive(true);
				numberObjects[1].GetComponent<NumberUI>().Show();
				DataAssistant.main.boosters[ConstantObj.MagicCombo] = true;
			}

			if(boosterId == ConstantObj.MagicBat){
				addObjects[2].SetActive(false);
				numberObjects[2].SetActive(true);
				numberObjects[2].GetComponent<NumberUI>().Show();
				DataAssistant.main.boosters[ConstantObj.MagicBat] = true;
			}
		}
	}

	/// <summary>
	/// id is a slot index into addObjects, not a booster id.
	/// </summary>
	public void DisableAddObject(int id){
		addObjects [id].SetActive (false);
	}

	/// <summary>
	/// Builds an info notify: title such as "Ice level", then a description chosen by target. Step
	/// mode says moves and any other mode says time; an unmatched target leaves the description
	/// empty. The game mode's integer value indexes modeSprites.
	/// </summary>
	public void OnClick_Mode(){
		FieldTarget t = DataAssistant.main.levelProfile.target;
		int intTarget = (int)t;
		GameMode m = DataAssistant.main.levelProfile.gameMode;

		Hashtable data = new Hashtable ();
		data.Add("1", t.ToString() + " level");

		string strDes = string.Empty;
		if (m == GameMode.Step) {
			switch(t){
			case FieldTarget.Score:
				strDes = "Reach the target score before you run out of moves";
				break;
			case FieldTarget.Enemy:
				strDes = "Defeat all Enemies and reach the target score before you run out of moves";
				break;
			case FieldTarget.Web:
				strDes = "Clear all the Spider Webs and reach the target score before you run out of moves";
				break;
			case FieldTarget.Ice:
				strDes = "Clear all the Ices and reach the target score before you run out of moves";
				break;
			case FieldTarget.Mission:
				strDes = "Bring down all Bottles and reach the target score before you run out of moves";
				break;
			case FieldTarget.Collection:
				strDes = "Collect all the requested items and reach the target score before you run out of moves";
				break;
			}
		}else{
			switch(t){
			case FieldTarget.Score:
				strDes = "Reach the target score before you run out of time";
				break;
			case FieldTarget.Enemy:
				strDes = "Defeat all Enemies and reach the target score before you run out of time";
				break;
			case FieldTarget.Web:
				strDes = "Clear all the Spider Webs and reach the target score before you run out of time";
				break;
			case FieldTarget.Ice:
				strDes = "Clear all the Ices and reach the target score before you run out of time";
				break;
			case FieldTarget.Mission:
				strDes = "Bring down all Bottles and reach the target score before you run out of time";
				break;
			case FieldTarget.Collection:
				strDes = "Collect all the requested items and reach the target score before you run out of time";
				break;
			}
		}
		data.Add("2", strDes);
		data.Add ("3", true);
		data.Add ("4", this.targetSprites [intTarget]);
		data.Add ("5", this.modeSprites [(int)m]);

		UIServer.main.ShowNotify(data);
	}
}
