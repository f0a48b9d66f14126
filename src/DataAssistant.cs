/*
 * Loads a world's level layouts (LevelProfile) and extra level data (LevelInfo) from Resources
 * JSON text files, places chosen boosters on the level about to be played, and moves between the
 * menu and game scenes. Start loads the current world, and OnSelectMap loads it again when the
 * world changes, then waits on isLoadDataDone before it changes scene. LoadLevel uses the level
 * field to pick a profile, applies each booster flagged true in boosters, saves, and opens the
 * game scene. NextLevel, TryAgain and the QuitGamePlay methods save through FieldData and then go
 * to the next scene, depending on the LevelButtonMap flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

public class DataAssistant : MonoBehaviour {

	public static bool overview = false;

	public static DataAssistant main = null;
	public LevelProfile levelProfile;
	public LevelInfo levelInfo;
	public static int SceneNumber;
	public List<LevelProfile> LevelProfileMaps;
	public List<LevelInfo> LevelInfoMaps;
	[HideInInspector]
	public int level;
	public bool isLoadDataDone = false;

	/// <summary>
	/// Maps a booster id to whether the player chose it for the next level. Initialize resets the
	/// three known ids to false.
	/// </summary>
	public Dictionary<int,bool> boosters = new Dictionary<int,bool>();
	public int world = 1;

	void OnEnable()
	{	
	}

	void Awake() {
		if (main == null)
		{
			main = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
		world = PlayerPrefs.GetInt("world",1);
	}

	// Use this for initialization
	void Start () {
		LevelProfileMaps = new List<LevelProfile>();
		LevelInfoMaps = new List<LevelInfo>();
		FieldLevel.main.UpdateWorld();
		LoadAllMapAsset();
		overview = true;
	}

	public void SetLevelProfile(int number)
	{
		levelProfile = LoadMapAsset(number);
	}

	public void Initialize()
	{
		// The dictionary is cleared first because Add would throw on ids that are already present.
		boosters.Clear();
		boosters.Add (ConstantObj.MagicBook, false);
		boosters.Add (ConstantObj.MagicCombo, false);
		boosters.Add (ConstantObj.MagicBat, false);
	}

	// Update is called once per frame
	void Update () {

	}

	public void LoadAllMapAsset()
	{
		LevelProfileMaps.Clear();
		LevelInfoMaps.Clear();
		// Folder names carry the world number, for example world 3 reads Map/M_3 and Level/L_3.
		StartCoroutine(LoadFiles("Map/M_" + world.ToString(),"Level/L_" + world.ToString()));
	}

	IEnumerator LoadFiles(string mapPath,string infoPath)
	{
		TextAsset[] textAssets = Resources.LoadAll<TextAsset> (mapPath);
		List<TextAsset> mapAssetList = new List<TextAsset> (textAssets);
		// Asset names must be integers, since int.Parse throws otherwise. Sorting by number puts
		// "10" after "9", where a text sort would not.
		mapAssetList = mapAssetList.OrderBy (asset => int.Parse (asset.name)).ToList ();
		for (int i = 0; i < mapAssetList.Count; i++) {
			string jsonString = mapAssetList [i].text;
			OnePF.JSON js = new OnePF.JSON ();
			js.serialized = jsonString;
			LevelProfile lv = (LevelProfile)js.ToJSON ("Map");
			LevelProfileMaps.Add (lv);
			// Parses one file per frame to spread the work.
			yield return null;
		}

		// World 1 has no info files. LoadInfoAsset gives its levels, 105 and below, an empty
		// LevelInfo.
		if(world == 1) {
			isLoadDataDone = true;
			yield break;
		}

		TextAsset[] infoAssets = Resources.LoadAll<TextAsset> (infoPath);
		List<TextAsset> infoAssetList = new List<TextAsset>(infoAssets);
		infoAssetList = infoAssetList.OrderBy(asset=>int.Parse(asset.name)).ToList ();
		for(int i = 0; i < infoAssetList.Count; i++) {
			string jsonString = infoAssetList [i].text;
			OnePF.JSON js = new OnePF.JSON ();
			js.serialized = jsonString;
			LevelInfo info = (LevelInfo)js.ToJSON ("Info");
			LevelInfoMaps.Add (info);
			yield return null;
		}

		isLoadDataDone = true;
	}

	public LevelProfile LoadMapAsset(int level)
	{
		// FirstOrDefault gives null when no loaded profile has this level number.
		levelProfile = LevelProfileMaps.Where(lv=>lv.level==level).FirstOrDefault();
		levelInfo = LoadInfoAsset(level);
		return levelProfile;
	}

	private LevelInfo LoadInfoAsset(int level)
	{
		if(level > 105) {
			levelInfo = LevelInfoMaps.Where(lv=>lv.level==level).FirstOrDefault();
		} else {
			levelInfo = new LevelInfo();
		}
		return levelInfo;
	}

	void CombineBooster (BoosterObj booster)
	{
		// levelProfile is replaced by GetClone's result before any cell is changed, and the
		// booster is placed on that object.
		levelProfile = levelProfile.GetClone ();

		int id = booster.id;
		// One unit is spent for any id, even one that has no placement case below.
		FieldData.main.DecreaseBooster(new BoosterObj(id, 1));
		switch (id) {
		case 1: AddBookBooster();	break;
		case 5: AddComboBooster ();	break;
		case 6: AddBat ();	break;
		}
	}

	private void AddBookBooster()
	{
		// Random.Range with ints excludes the upper bound, so cells 1 to width*height-1 are drawn
		// and cell 0 is never chosen. The loop redraws until the cell is free of powerups, blocks,
		// bats, enemies, web value 3, slots, ice, fixed bottles and ghosts.
		int newIndex = UnityEngine.Random.Range (1, levelProfile.width * levelProfile.height);
		while (levelProfile.powerup [newIndex] != 0 || levelProfile.block [newIndex] != 0 || levelProfile.bat [newIndex] || levelProfile.enemy [newIndex] != 0
			|| levelProfile.web[newIndex] == 3 || levelProfile.slot [newIndex] != 0 || levelProfile.Ices [newIndex] != 0 || levelProfile.fixedBottle[newIndex] || levelInfo.ghost.Contains(newIndex))
		{
			newIndex = UnityEngine.Random.Range (1, levelProfile.width * levelProfile.height);
		}
		Debug.Log ("powerupfive: " + newIndex);
		levelProfile.powerup [newIndex]	= 3;		
	}
	
	private void AddComboBooster()
	{
		// Needs two free cells next to each other in one row. The row test rejects the last
		// column. For example, with width 9, index 8 gives row 8/9=0 and index 9 gives row 9/9=1,
		// so it is rejected. The first draw can be 0, but later draws start at 1.
		int index 		= UnityEngine.Random.Range (0, levelProfile.width * levelProfile.height);
		int length 		= levelProfile.width * levelProfile.height;
		while (levelProfile.powerup [index] != 0 || levelProfile.block [index] != 0 || levelProfile.bat [index] || levelProfile.enemy [index] != 0
			|| levelProfile.web[index] == 3 || levelProfile.slot [index] != 0 || levelProfile.Ices [index] != 0 || levelProfile.fixedBottle[index]	|| index+1 >= length
				|| (index+1) / levelProfile.width != index / levelProfile.width || levelProfile.powerup [index + 1] != 0 || levelProfile.block [index + 1] != 0 || levelProfile.bat [index + 1] || levelProfile.enemy [index + 1] != 0
				|| levelProfile.web[index+1] == 3 || levelProfile.fixedBottle[index+1] ||levelProfile.Ices [index + 1] != 0 || levelProfile.slot [index + 1] != 0 || levelInfo.ghost.Contains(index) || levelInfo.ghost.Contains(index+1))
		{
			index = UnityEngine.Random.Range (1, levelProfile.width * levelProfile.height);
		}
		Debug.Log ("powerupcombo: " + index);
		levelProfile.powerup [index]		= 1;
		levelProfile.powerup [index + 1] 	= 2;
	}

	private void AddBat()
	{
		// Level 10 always places its bat on cell 7 with no free-cell check.
		if (levelProfile.level != 10) {
			int newIndex = UnityEngine.Random.Range(1, levelProfile.width * levelProfile.height);
			int width = 0;
			int height = 0;
			while (levelProfile.block [newIndex] != 0 || levelProfile.bat [newIndex] || levelProfile.enemy [newIndex] != 0
				|| levelProfile.web[newIndex] == 3 || levelProfile.slot [newIndex] != 0 || levelProfile.Ices [newIndex] != 0 || levelProfile.powerup [newIndex] != 0 || levelProfile.fixedBottle[newIndex] || levelInfo.ghost.Contains(newIndex))
			{
				newIndex = UnityEngine.Random.Range (1, levelProfile.width * levelProfile.height);
			}
			levelProfile.bat[newIndex] = true;
		} else {
			levelProfile.bat[7] = true;
		}
	}
	bool WaitILoad()
	{
		// True once at least one profile has been parsed.
		return LevelProfileMaps.Count > 0;
	}
	//*
	//*   Choose level
	//*
	public void LoadLevel ()
	{
		SetLevelProfile(level);
		foreach (KeyValuePair<int, bool> booster in boosters) {
			if (booster.Value)
				CombineBooster (FieldData.main.boosters.Find (b => b.id == booster.Key));
		}
		// set static variable to keep Gameplay scene
		ChangeGameplayScene ();
		FieldData.main.SaveGameData ();
		LoadingScene.CURRENT_SCENE = "Game";
		if (SceneManager.GetActiveScene ().name == "Menu") {
			FindObjectOfType <MapCamera> ().OnLoading ();
			FindObjectOfType <LoadingScene> ().LoadScene ();
			// In the menu, the loading scene does the switch after the map camera's OnLoading.
			FieldData.unable = true;
		} else {
			SceneManager.LoadScene ("Game");
		}
	}

	public void OnSelectMap()
	{
		isLoadDataDone = false;
		LoadAllMapAsset();
		LevelButtonMap.worldMapFlag = true;
		LevelButtonMap.worldLevel = getWorldLevel();
		StartCoroutine("delayLoadScene");
	}

	IEnumerator delayLoadScene()
	{
		while(!isLoadDataDone) {
			yield return new WaitForSeconds(0.1f);
		}
		LoadingScene.CURRENT_SCENE = "Menu";
		FieldData.unable = true;
		if(SceneManager.GetActiveScene().name != "Game") {
			FindObjectOfType<LoadingScene>().LoadScene();
		} else {
			FindObjectOfType<LoadingScene>().LoadSceneDirect();
		}
		yield return 0;
	}

	private int getWorldLevel()
	{
		// Gives the first level number of each world, for example world 3 starts at 266. Worlds
		// outside 1 to 5 fall back to 1.
		int currentWorldLevel = 1;
		switch (world) {
			case 1:
				currentWorldLevel = 1;
				break;
			case 2:
			 	currentWorldLevel = 106;
			 	break;
		 	case 3:
		 		currentWorldLevel = 266;
		 		break;
	 		case 4:
	 			currentWorldLevel = 431;
	 			break;
			case 5:
				currentWorldLevel = 701;
				break;
			default:
				currentWorldLevel = 1;
				break;
		}
		return currentWorldLevel;
	}

	public void TryAgain()
	{	
		LevelButtonMap.reachMapFlag = true;
		QuitGamePlayByRetry();
	}

	public void NextLevel()
	{
		// For example, after level 105 in world 1 this gives 106, which belongs to world 2, so no
		// profile is loaded below. The level field still moves on to 106.
		level = levelProfile.level+1;
		if(level == LevelButtonMap.LIMIT_LEVEL) {
			SceneManager.LoadScene("Main");
			return;
		} 
		print("level:" + level);
		int checkLevelNotInWorld = 0;
		// When the next level is the first of another world (as getWorldLevel gives them), no
		// profile is loaded and levelProfile keeps the finished level.
		if (level == 701)
			checkLevelNotInWorld = 5;
		else if (level == 431)
			checkLevelNotInWorld = 4;
		else if (level == 266)
			checkLevelNotInWorld = 3;
		else if (level == 106)
			checkLevelNotInWorld = 2;
		else
			checkLevelNotInWorld = world;
		if(checkLevelNotInWorld != world) {
			print("base:"+checkLevelNotInWorld+":"+world);
		} else {
			levelProfile = LoadMapAsset(level);
		}
		QuitGamePlayAndLoading ();
	}

	void QuitGamePlayAndLoading ()
	{
		FieldData.main.SaveGameData();
		// completeFlag is checked before newFlag, so it wins when both are set.
		if(LevelButtonMap.completeFlag) {
			QuitGamePlay();
		} else if (LevelButtonMap.newFlag) {
			LevelButtonMap.reachMapFlag = true;
			LoadingScene.CURRENT_SCENE = "LoadingScene";
			FindObjectOfType<LoadingScene>().LoadSceneDirect();
		} else {
			//Ignore Map
			QuitGamePlayByRetry();
			LevelButtonMap.reachMapFlag = true;
		}
	}

	public void QuitGamePlay ()
	{
		FieldData.main.SaveGameData();
		FieldData.unable = true;
		// For disable player to move.
		LoadingScene.CURRENT_SCENE = "Menu";
		FindObjectOfType<LoadingScene> ().LoadSceneDirect ();
	}

	public void QuitGamePlayByRetry()
	{
		FieldData.main.SaveGameData();
		LoadingScene.CURRENT_SCENE = "Game";
		SceneManager.LoadScene("Game");
	}

	public void ChangeGameplayScene()
	{
		// 1 stands for the gameplay scene and ChangeMenuScene sets 0 for the menu.
		SceneNumber = 1;
	}

	public void ChangeMenuScene()
	{
		SceneNumber = 0;
	}

}
