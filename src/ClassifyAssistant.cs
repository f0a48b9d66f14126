/*
 * Sorts the player into a user type (0, 1 or 2) and copies that type's limits for watching videos
 * after a loss and its spin and free-video timers from the remote settings in
 * CC_Interface.Current. Awake restores the type and two counters from PlayerPrefs, and Start runs
 * LoadTimeForFreeVideo, which waits for the remote data and then picks one set of values.
 * ConvertUser and SetPaidUser set the remote LoseTimesToWatchVideo back to -1 before running the
 * coroutine again, so it waits for a fresh update and does not reuse old values. The counter
 * methods raise a value and save it at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A single instance is kept through Awake in main, and it survives scene loads through
/// DontDestroyOnLoad.
/// </summary>
public class ClassifyAssistant : MonoBehaviour {
	public static ClassifyAssistant main;
	public int user_type;
	int appearPackTimes;
	/// <summary>
	/// These timers and the three LOSE_ limits stay at -1 until LoadTimeForFreeVideo fills them
	/// from remote data.
	/// </summary>
	public int timeToWatchSpin = -1; 
	public int timeToWatchFree = -1; 
	public int LOSE_VIDEO = -1;
	public int LOSE_TIME = -1;
	public int LOSE_MOVE = -1;
	public int LoseTimesToWatchVideo = 3;
	int baseClassifyLevel = 1;
	int loseClassifyLevel = 1;

	void Awake () {
		if (main == null)
		{
			main = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
		user_type = PlayerPrefs.GetInt("user_type",0);
		// This defaults to 1, so a type 0 user meets a remote AppearPackTimes of 1 before
		// UpdateAppearPack has ever run.
		appearPackTimes = PlayerPrefs.GetInt("appearPackTimes",1);
		loseClassifyLevel = PlayerPrefs.GetInt("loseClassifyLevel",1);
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine("LoadTimeForFreeVideo");
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Chooses the value table in order: paid users first, then default values whenever the
	/// junior-pack start level is beyond the loaded level count, then free values for type 1. A
	/// type 0 user moves to type 1 once appearPackTimes reaches AppearPackTimes. For example, with
	/// AppearPackTimes 3 and a stored count of 1, two calls to UpdateAppearPack are needed before
	/// the promotion. The type is saved on every path.
	/// </summary>
	IEnumerator LoadTimeForFreeVideo() {
		int count = 0;
		// -1 means the remote value has not arrived yet. The poll runs every 0.1 s and stops after
		// 1000 tries, about 100 seconds, and then goes on with whatever value is present.
		while (CC_Interface.Current.LoseTimesToWatchVideo == -1) {
			yield return new WaitForSeconds (0.1f);
			count ++;
			if (count >= 1000) {
				break;
			}
		}
		yield return 0;
		LoseTimesToWatchVideo = CC_Interface.Current.LoseTimesToWatchVideo;

		if (user_type == 2) {
			LOSE_VIDEO = CC_Interface.Current.PaidUser_WatchVidWhenLose_Limit;
			LOSE_MOVE = CC_Interface.Current.PaidUser_WatchVidWhenLose_Limit_Move;
			LOSE_TIME = CC_Interface.Current.PaidUser_WatchVidWhenLose_Limit_Time;
			timeToWatchFree = CC_Interface.Current.paiduser_timeToWatchFree;
			timeToWatchSpin = CC_Interface.Current.paiduser_timeToWatchSpin;
			Save();
			yield break;
		}
    	// On this path a type 1 user also gets the default values.
    	if (CC_Interface.Current.LevelToBeginJuniorPack > FieldLevel.main.levels.Count) {
			timeToWatchSpin = CC_Interface.Current.timeToWatchSpin;
			timeToWatchFree = CC_Interface.Current.timeToWatchFree;
			LOSE_VIDEO = CC_Interface.Current.DefaultUser_WatchVidWhenLose_Limit;
			LOSE_MOVE = CC_Interface.Current.DefaultUser_WatchVidWhenLose_Limit_Move;
			LOSE_TIME = CC_Interface.Current.DefaultUser_WatchVidWhenLose_Limit_Time;
			Save();
			yield break;
		}
		if (user_type == 2) {
			LOSE_VIDEO = CC_Interface.Current.PaidUser_WatchVidWhenLose_Limit;
			LOSE_MOVE = CC_Interface.Current.PaidUser_WatchVidWhenLose_Limit_Move;
			LOSE_TIME = CC_Interface.Current.PaidUser_WatchVidWhenLose_Limit_Time;
			timeToWatchFree = CC_Interface.Current.paiduser_timeToWatchFree;
			timeToWatchSpin = CC_Interface.Current.paiduser_timeToWatchSpin;
		}
		else if (user_type == 1) {
			LOSE_VIDEO = CC_Interface.Current.FreeUser_WatchVidWhenLose_Limit;
			LOSE_MOVE = CC_Interface.Current.FreeUser_WatchVidWhenLose_Limit_Move;
			LOSE_TIME = CC_Interface.Current.FreeUser_WatchVidWhenLose_Limit_Time;
			timeToWatchFree = CC_Interface.Current.freeuser_timeToWatchFree;
			timeToWatchSpin = CC_Interface.Current.freeuser_timeToWatchSpin;
		}
		else if(CC_Interface.Current.AppearPackTimes <= appearPackTimes && CC_Interface.Current.LevelToBeginJuniorPack <= FieldLevel.main.levels.Count) {
			user_type = 1;
			LOSE_VIDEO = CC_Interface.Current.FreeUser_WatchVidWhenLose_Limit;
			LOSE_MOVE = CC_Interface.Current.FreeUser_WatchVidWhenLose_Limit_Move;
			LOSE_TIME = CC_Interface.Current.FreeUser_WatchVidWhenLose_Limit_Time;
			timeToWatchFree = CC_Interface.Current.freeuser_timeToWatchFree;
			timeToWatchSpin = CC_Interface.Current.freeuser_timeToWatchSpin;
		}
		else {
			LOSE_VIDEO = CC_Interface.Current.DefaultUser_WatchVidWhenLose_Limit;
			LOSE_MOVE = CC_Interface.Current.DefaultUser_WatchVidWhenLose_Limit_Move;
			LOSE_TIME = CC_Interface.Current.DefaultUser_WatchVidWhenLose_Limit_Time;
			timeToWatchSpin = CC_Interface.Current.timeToWatchSpin;
			timeToWatchFree = CC_Interface.Current.timeToWatchFree;
		}
		Save();
	}

	public void Save () {
		PlayerPrefs.SetInt("user_type", user_type);
		PlayerPrefs.SetInt("appearPackTimes", appearPackTimes);
		PlayerPrefs.SetInt("loseClassifyLevel", loseClassifyLevel);
	}

	public void ConvertUser() {
		if (user_type == 2) {
			return;
		}
		// Setting this to -1 makes the restarted coroutine wait until HandleRemoteUpdate supplies
		// a new value.
		CC_Interface.Current.LoseTimesToWatchVideo = -1;
		CC_Interface.Current.HandleRemoteUpdate();
		StartCoroutine(LoadTimeForFreeVideo());
	}

	public void SetPaidUser() {
		user_type = 2;
		CC_Interface.Current.LoseTimesToWatchVideo = -1;
		CC_Interface.Current.HandleRemoteUpdate();
		StartCoroutine(LoadTimeForFreeVideo());
		// The two timer helpers reload their times only while the menu scene is current.
		if (LoadingScene.CURRENT_SCENE == "Menu") {
			FreeCoinLuckyUtils.main.LoadTime();
			FreeCoinIAPUtils.main.LoadTime();
		}
	}

	public void UpdateAppearPack() {
		appearPackTimes++;
		Save();
	} 

	public void UpdateloseClassify() {
		loseClassifyLevel++;
		Save();
	}
}
