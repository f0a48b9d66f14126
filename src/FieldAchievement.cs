/*
 * Tracks progress toward thirteen fixed achievements, stores it as JSON in PlayerPrefs, and drives
 * the achievement list entries and coin rewards. The Update* methods raise counters, move an id
 * into completes once its target is met, request a popup, and save. UpdateState draws one list
 * entry from that state, and Claim pays coins and removes the id from achievements. An id in
 * completes that is still in achievements is claimable, and signalAcv is shown while at least one
 * such id exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;


public class FieldAchievement : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; any later instance destroys its own GameObject.
	/// </summary>
	public static FieldAchievement main; 

	
	
	// amount value achieve to unlock
	public const int ACV_TUT_LEVEL = 10; 
	public const int ACV_SPIN = 30;
	public const int ACV_20_LEVEL = 20;
	public const int ACV_40_LEVEL = 40;
	public const int ACV_50_LEVEL = 50;
	public const int ACV_DESTROYED_WEB = 500;
	public const int ACV_DESTROYED_SPIDER = 200;
	public const int ACV_CREATED_BOOK = 100;
	public const int ACV_POINT = 100000;
	public const int ACV_45_STAR = 45;
	public const int ACV_75_STAR = 75;
	public const int ACV_120_STAR = 120;
	public const int ACV_150_STAR = 150;

	// reward value claimed give player
	public const int REWARD_TUT_LEVEL = 50;
	public const int REWARD_SPIN = 80;
	public const int REWARD_20_LEVEL = 50;
	public const int REWARD_40_LEVEL = 80;
	public const int REWARD_50_LEVEL = 100;
	public const int REWARD_DESTROYED_WEB = 80;
	public const int REWARD_DESTROYED_SPIDER = 90;
	public const int REWARD_CREATED_BOOK = 50;
	public const int REWARD_POINT = 50;
	public const int REWARD_45_STAR = 50;
	public const int REWARD_75_STAR = 100;
	public const int REWARD_120_STAR = 150;
	public const int REWARD_150_STAR = 300;

	// achivement id
	public const int ACV_ID_TUT = 1;
	public const int ACV_ID_SPIN = 2;
	public const int ACV_ID_20_LEVEL = 3;
	public const int ACV_ID_40_LEVEL = 4;
	public const int ACV_ID_50_LEVEL = 5;
	public const int ACV_ID_WEB = 6;
	public const int ACV_ID_SPIDER = 7;
	public const int ACV_ID_BOOK = 8;
	public const int ACV_ID_POINT = 9;
	public const int ACV_ID_45_STAR = 10;
	public const int ACV_ID_75_STAR = 11;
	public const int ACV_ID_120_STAR = 12;
	public const int ACV_ID_150_STAR = 13;

	/// <summary>
	/// Progress counters shown on the left of each entry's amount text; acvLevel and acvPoint hold
	/// the best values seen, the others are running totals.
	/// </summary>
	public int acvLevel;
	public int acvSpin;
	public int acvDestroyedWeb;
	public int acvDestroyedSpider;
	public int acvCreatedBook;
	public int acvPoint;
	public int acvStar;

	//data

	public List<int> achievements = new List<int>();
	/// <summary>
	/// Ids whose target has been reached. achievements holds the ids not yet claimed, so neither
	/// list implies the other.
	/// </summary>
	public List<int> completes = new List<int>();

	/// <summary>
	/// Ordered so entry id-1 holds the target for achievement id; e.g. id 9 (ACV_ID_POINT) reads
	/// index 8, which is 100000.
	/// </summary>
	private int[] amount_achieve = new int[] {
		ACV_TUT_LEVEL,
		ACV_SPIN,
		ACV_20_LEVEL,
		ACV_40_LEVEL,
		ACV_50_LEVEL,
		ACV_DESTROYED_WEB,
		ACV_DESTROYED_SPIDER,
		ACV_CREATED_BOOK,
		ACV_POINT,
		ACV_45_STAR,
		ACV_75_STAR,
		ACV_120_STAR,
		ACV_150_STAR
	};

	//ui

	public Sprite[] showSprite;
	/// <summary>
	/// Both sprite arrays are indexed by id-1, like amount_achieve, so each needs an entry for ids
	/// 1 to 13.
	/// </summary>
	public Sprite[] unableSprite;
	public Sprite darkStatus, lightStatus, darkBg, lightBg;

	/// <summary>
	/// Optional badge, null-checked before use; shown while any achievement is complete but
	/// unclaimed.
	/// </summary>
	public GameObject signalAcv;

	void OnEnable() {
		
	}

	// Use this for initialization
	void Awake () {
		// The first instance becomes main; a later one removes its GameObject immediately.
		if (main) {
			DestroyImmediate (this.gameObject);
		} else {
			main = this;
		}
		LoadData();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void LoadData() {
		// The empty default covers a missing key, so a first run takes the fresh-start branch.
		string save = PlayerPrefs.GetString("GameAchieve", string.Empty);
		if (save == string.Empty) {
			acvLevel = 0;
			acvSpin = 0;
			acvDestroyedWeb = 0;
			acvDestroyedSpider = 0;
			acvCreatedBook = 0;
			acvPoint = 0;
			acvStar = 0;
			// Fresh start: every id is unclaimed and none is complete.
			achievements = new List<int> {
				ACV_ID_TUT,
				ACV_ID_SPIN,
				ACV_ID_20_LEVEL,
				ACV_ID_40_LEVEL,
				ACV_ID_50_LEVEL,
				ACV_ID_WEB,
				ACV_ID_SPIDER,
				ACV_ID_BOOK,
				ACV_ID_POINT,
				ACV_ID_45_STAR,
				ACV_ID_75_STAR,
				ACV_ID_120_STAR,
				ACV_ID_150_STAR
			};

			completes = new List<int> ();

			
		} else {
			// The keys read here must match the ones written in SaveGameAchievement.
			var data = new OnePF.JSON();
			data.serialized = save;
			acvLevel = data.ToInt("acvLevel");
			acvSpin = data.ToInt("acvSpin");
			acvDestroyedWeb = data.ToInt("acvDestroyedWeb");
			acvDestroyedSpider = data.ToInt("acvDestroyedSpider");
			acvPoint = data.ToInt("acvPoint");
			acvStar = data.ToInt("acvStar");
			acvCreatedBook = data.ToInt("acvCreatedBook");
			achievements = new List<int>(data.ToArray<int>("achievements"));
			completes = new List<int>(data.ToArray<int>("completes"));
		}
		// Writing back at once stores the defaults on a first run, so the next load takes the JSON
		// branch.
		SaveGameAchievement();

		// One completed id that is still unclaimed is enough to light the badge, so the loop stops
		// at the first match.
		foreach (int id in completes) {
			if (achievements.Contains (id)) {
				if (signalAcv) {
					signalAcv.SetActive (true);
				}
				break;
			}
		}

	}

	/// <summary>
	/// Replaces the whole "GameAchieve" entry with all counters and both id lists, under the keys
	/// LoadData reads.
	/// </summary>
	public void SaveGameAchievement() {
		var data = new OnePF.JSON();
		data["acvLevel"] = acvLevel;
		data["acvSpin"] = acvSpin;
		data["acvDestroyedWeb"] = acvDestroyedWeb;
		data["acvDestroyedSpider"] = acvDestroyedSpider;
		data["acvPoint"] = acvPoint;
		data["acvStar"] = acvStar;
		data["acvCreatedBook"] = acvCreatedBook;
		data["achievements"] = achievements.ToArray ();
		data ["completes"] = completes.ToArray ();
		string json = data.serialized;
		PlayerPrefs.SetString("GameAchieve", json);
	}

	public void UpdateState(GameObject go) {
		// The entry's GameObject name must be the id in digits; int.Parse throws on anything else,
		// and the id picks index id-1 in the target and sprite arrays.
		int id = int.Parse (go.name);

		// Completed: the bar is full and the amount text shows the target itself, e.g. "30/" for
		// id 2.
		if (completes.Contains (id)) {
			go.transform.Find ("reward").gameObject.SetActive (false);

			go.transform.Find ("bg").GetComponent<Image> ().sprite = lightBg;
			go.transform.Find ("Status").GetComponent<Image> ().fillAmount = 1f;
			go.transform.Find ("Status").GetComponent<Image> ().sprite = lightStatus;
			go.transform.Find ("Amount").GetComponent<Text> ().text = amount_achieve [id - 1].ToString() + "/";

			// Still in achievements means not yet claimed, so the claim button shows; otherwise
			// the "achieved" mark does.
			if (achievements.Contains (id)) {
				go.transform.Find ("Item").GetComponent<Image> ().sprite=showSprite[id-1];
				go.transform.Find ("achieve_btn").gameObject.SetActive (true);
				go.transform.Find ("achieved").gameObject.SetActive (false);
			} else {
				go.transform.Find ("Item").GetComponent<Image> ().sprite=unableSprite[id-1];
				go.transform.Find ("achieve_btn").gameObject.SetActive (false);
				go.transform.Find ("achieved").gameObject.SetActive (true);
			}
			
		} else {

			go.transform.Find ("bg").GetComponent<Image> ().sprite = darkBg;

			go.transform.Find ("achieve_btn").gameObject.SetActive (false);
			go.transform.Find ("achieved").gameObject.SetActive (false);
			go.transform.Find ("reward").gameObject.SetActive (true);

			Text amount = go.transform.Find ("Amount").GetComponent<Text> ();
			Image status = go.transform.Find ("Status").GetComponent<Image> ();


			status.sprite = darkStatus;

			// Level tiers share acvLevel and star tiers share acvStar, so they differ only in the
			// divisor; e.g. acvLevel 15 on id 3 gives 15/20 = 0.75.
			switch (id) {
			case ACV_ID_TUT:
			case ACV_ID_20_LEVEL:
			case ACV_ID_40_LEVEL:
			case ACV_ID_50_LEVEL:
				amount.text = acvLevel.ToString () + "/";
				status.fillAmount = ((float)acvLevel)/((float)amount_achieve[id-1]);
				Debug.Log(((float)acvLevel)/((float)amount_achieve[id-1]));
				break;
			case ACV_ID_SPIN:
				amount.text = acvSpin.ToString () + "/";
				status.fillAmount = ((float)acvSpin)/((float)amount_achieve[id-1]);
				break;
			case ACV_ID_WEB:
				amount.text = acvDestroyedWeb.ToString () + "/";
				status.fillAmount = ((float)acvDestroyedWeb)/((float)amount_achieve[id-1]);
				break;
			case ACV_ID_SPIDER:
				amount.text = acvDestroyedSpider.ToString () + "/";
				status.fillAmount = ((float)acvDestroyedSpider)/((float)amount_achieve[id-1]);
				break;
			case ACV_ID_BOOK:
				amount.text = acvCreatedBook.ToString () + "/";
				status.fillAmount = ((float)acvCreatedBook)/((float)amount_achieve[id-1]);
				break;
			case ACV_ID_POINT:
				amount.text = acvPoint.ToString () + "/";
				status.fillAmount = ((float)acvPoint)/((float)amount_achieve[id-1]);
				break;
			case ACV_ID_45_STAR:
			case ACV_ID_75_STAR:
			case ACV_ID_120_STAR:
			case ACV_ID_150_STAR:
				amount.text = acvStar.ToString () + "/";
				status.fillAmount = ((float)acvStar)/((float)amount_achieve[id-1]);
				break;
			}

		}
	}

	/// <summary>
	/// Pays the reward for ID through On_Coin; an ID outside 1 to 13 pays nothing, and removing it
	/// from achievements then changes nothing.
	/// </summary>
	public void Claim(int ID)
	{
		Debug.Log ("Claim:"+ID);
		switch (ID) {
			case ACV_ID_TUT:
				On_Coin (REWARD_TUT_LEVEL);
				break;
			case ACV_ID_SPIN:
				On_Coin (REWARD_SPIN);
				break;
			case ACV_ID_20_LEVEL:
				On_Coin (REWARD_20_LEVEL);
				break;
			case ACV_ID_40_LEVEL:
				On_Coin (REWARD_40_LEVEL);
				break;
			case ACV_ID_50_LEVEL:
				On_Coin (REWARD_50_LEVEL);
				break;
			case ACV_ID_WEB:
				On_Coin (REWARD_DESTROYED_WEB);
				break;
			case ACV_ID_SPIDER:
				On_Coin (REWARD_DESTROYED_SPIDER);
				break;
			case ACV_ID_BOOK:
				On_Coin (REWARD_CREATED_BOOK);
				break;
			case ACV_ID_POINT:
				On_Coin (REWARD_POINT);
				break;
			case ACV_ID_45_STAR:
				On_Coin (REWARD_45_STAR);
				break;
			case ACV_ID_75_STAR:
				On_Coin (REWARD_75_STAR);
				break;
			case ACV_ID_120_STAR:
				On_Coin (REWARD_120_STAR);
				break;
			case ACV_ID_150_STAR:
				On_Coin (REWARD_150_STAR);
				break;
		}

		achievements.Remove (ID);
		SaveGameAchievement ();

		// The badge stays on while any unclaimed id is also complete, and is hidden only when none
		// remain.
		var claimable = achievements.Where (c => completes.Contains (c)).ToArray ();

		if (claimable.Length == 0) {
			if (signalAcv) {
				signalAcv.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Posts the amount under key "1" of a "SetMoney" notification, then calls OnGetCoin on a
	/// RewardLuckyUI found in the scene, so one must exist when a reward is claimed.
	/// </summary>
	private void On_Coin(int coin) {
		Hashtable info = new Hashtable ();
		info.Add ("1", coin);
		NotificationCenter.DefaultCenter.PostNotification (this, "SetMoney", info);

		GameObject.FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
	}



	//update information
	public void UpdateLevel(int lv) {
		// Only a new best level counts; a lower or equal value changes nothing and skips the save.
		if (lv > acvLevel) {
			// The else-if chain adds only the highest tier this call reaches: lv 45 from 0
			// completes id 4 but not ids 3 or 1.
			if (lv >= ACV_50_LEVEL) { //max achieve
				if (!completes.Contains (ACV_ID_50_LEVEL)) {
					completes.Add (ACV_ID_50_LEVEL);
					UIServer.main.ShowAchievement ("First Class Magician", "Passed level " + ACV_50_LEVEL + "!");
				}
			} else if (lv >= ACV_40_LEVEL) {
				if (!completes.Contains (ACV_ID_40_LEVEL)) {
					completes.Add (ACV_ID_40_LEVEL);
					UIServer.main.ShowAchievement ("Senior Magician", "Passed level " + ACV_40_LEVEL + "!");
				}
			} else if (lv >= ACV_20_LEVEL) {
				if (!completes.Contains (ACV_ID_20_LEVEL)) {
					completes.Add (ACV_ID_20_LEVEL);
					UIServer.main.ShowAchievement ("Junior Magician", "Passed level " + ACV_20_LEVEL + "!");
				}
			} else if (lv >= ACV_TUT_LEVEL) {
				if (!completes.Contains (ACV_ID_TUT)) {
					completes.Add (ACV_ID_TUT);
					UIServer.main.ShowAchievement ("Graduated magic school", "Completed all basic tutorial! ");
				}
			}
			acvLevel = lv;
			SaveGameAchievement();

		} 
	}

	/// <summary>
	/// Each call counts one spin and saves; the unlock, the list entry and the popup happen once,
	/// guarded by completes, while the counter keeps growing.
	/// </summary>
	public void UpdateSpin() {
		acvSpin += 1;
		if (acvSpin >= ACV_SPIN && !completes.Contains(ACV_ID_SPIN))
		{
			CC_Interface.Current.unlock_achievement("kingspin");
			completes.Add(ACV_ID_SPIN);
			UIServer.main.ShowAchievement("God of Spin", "Spin Lucky Wheel "+ACV_SPIN+" times!");
		}
		SaveGameAchievement();
	}

	/// <summary>
	/// Same pattern as UpdateSpin: one web per call, complete at 500.
	/// </summary>
	public void UpdateDestroyedWeb()
	{
		acvDestroyedWeb += 1;
		if (acvDestroyedWeb >= ACV_DESTROYED_WEB  && !completes.Contains(ACV_ID_WEB)) {
			CC_Interface.Current.unlock_achievement("destroyedweb");
			completes.Add (ACV_ID_WEB);
			UIServer.main.ShowAchievement("No spider web", "Destroyed "+ACV_DESTROYED_WEB+" spider web!");
		}
		SaveGameAchievement();
	}

	/// <summary>
	/// One spider per call, complete at 200.
	/// </summary>
	public void UpdateDestroyedSpider()
	{
		acvDestroyedSpider += 1;
		if (acvDestroyedSpider >= ACV_DESTROYED_SPIDER  && !completes.Contains(ACV_ID_SPIDER)) {
			CC_Interface.Current.unlock_achievement("destroyedspider");
			completes.Add (ACV_ID_SPIDER);
			UIServer.main.ShowAchievement("Spider Hunter ", "Killed "+ACV_DESTROYED_SPIDER+" Spiders!");
		}
		SaveGameAchievement();
	}

	/// <summary>
	/// One book per call, complete at 100.
	/// </summary>
	public void UpdateCreatedBook()
	{
		acvCreatedBook += 1;
		if (acvCreatedBook >= ACV_CREATED_BOOK  && !completes.Contains(ACV_ID_BOOK)) {
			CC_Interface.Current.unlock_achievement("createdbook");
			completes.Add (ACV_ID_BOOK);
			UIServer.main.ShowAchievement("Magic Book Collector ", "Created "+ACV_CREATED_BOOK+" magic books!");
		}
		SaveGameAchievement();
	}

	public void UpdateGreateScore(int _point)
	{
		// Keeps the best single score rather than a sum, and saves only when a new best is set.
		if (acvPoint < _point) {
			acvPoint = _point;
			if (_point >= ACV_POINT && !completes.Contains(ACV_ID_POINT)) {
				CC_Interface.Current.unlock_achievement("greatscore");
				completes.Add (ACV_ID_POINT);
				UIServer.main.ShowAchievement("The great score ", "Reached 100.000 points on a match");
			}
			SaveGameAchievement();
		}
	}
	/// <summary>
	/// Stars add up across calls. Every tier reached unlocks, so going from 40 to 80 stars adds
	/// ids 11 and 10.
	/// </summary>
	public void UpdateStar(int star)
	{
		// Tiers are checked from highest down, so when several unlock in one call their popups are
		// requested in descending order.
		acvStar = acvStar + star;
		if (acvStar >= ACV_150_STAR) {
			if (!completes.Contains (ACV_ID_150_STAR)) {
				CC_Interface.Current.unlock_achievement("starcollector4");
				completes.Add (ACV_ID_150_STAR);
				UIServer.main.ShowAchievement ("The stars collector  4", "Collected " + ACV_150_STAR + " stars");
			}

		}
		if (acvStar >= ACV_120_STAR) {
			if (!completes.Contains (ACV_ID_120_STAR)) {
				CC_Interface.Current.unlock_achievement("starcollector3");
				completes.Add (ACV_ID_120_STAR);
				UIServer.main.ShowAchievement ("The stars collector 3 ", "Collected " + ACV_120_STAR + " stars");
			}

		}
		if (acvStar >= ACV_75_STAR) {
			if (!completes.Contains (ACV_ID_75_STAR)) {
				CC_Interface.Current.unlock_achievement("starcollector2");
				completes.Add (ACV_ID_75_STAR);
				UIServer.main.ShowAchievement ("The stars collector 2 ", "Collected " + ACV_75_STAR + " stars");
			}

		}
		if (acvStar >= ACV_45_STAR) {
			if (!completes.Contains (ACV_ID_45_STAR)) {
				CC_Interface.Current.unlock_achievement("starcollector1");
				completes.Add (ACV_ID_45_STAR);
				UIServer.main.ShowAchievement ("The stars collector 1 ", "Collected " + ACV_45_STAR + " stars");
			}
		}

		// Saves on every call, whether or not a tier unlocked.
		SaveGameAchievement();
	}
		
}
