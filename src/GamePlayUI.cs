/*
 * Drives the in-game HUD. Awake publishes the static main, and Initialize later picks the move or
 * timer display from the level's game mode, shows owned booster counts, registers the target
 * panels by name and shows the level's target. ChangeTarget swaps the visible target panel with a
 * crush effect and a banner, and Update keeps the score bar filled against the third-star score.
 * Booster buttons go through OnClick_Booster(GameObject), which either takes the tutorial path or
 * activates an owned booster; an unowned one opens its popup page. CancelBooster undoes an
 * activation and re-enables every button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GamePlayUI : MonoBehaviour {

	public static GamePlayUI main;

	public GameObject moveObject;
	public GameObject timerObject;

	public const int ScoreBarLength = 150;

	public GameObject stars;
	Transform[] rectStars;
	public GameObject scoreBarObject;

	public GameObject[] boosters;
	public Sprite[] boosterSprites;
	public GameObject[] numberBoosterObjects;

	/// <summary>
	/// Maps a target panel's GameObject name to the panel; filled in Initialize and looked up by
	/// the target enum's string form.
	/// </summary>
	Dictionary<string, GameObject> TargetGUIs = new Dictionary<string, GameObject>();
	public GameObject[] target;

	Dictionary<int, string> boosterStrings = new Dictionary<int, string>();

	/// <summary>
	/// Set once the type-4 booster has run, so later presses of it only clear useBooster.
	/// </summary>
	public bool unableWizard = false;

	Image scoreBarImage;

	public NotifyUI notifyBooster;

	void Awake(){
		main = this;
		LoadingScene.CURRENT_SCENE = "Game";
	}

	public void Initialize(){
		notifyBooster.SetActive (false);

		if (DataAssistant.main.levelProfile.gameMode == GameMode.Step) {
			moveObject.SetActive(true);
			timerObject.SetActive(false);
		}else{
			moveObject.SetActive(false);
			timerObject.SetActive(true);
		}

		// Assumes exactly four booster buttons, each named "<prefix>_<type id>", e.g. "Booster_3"
		// gives type 3.
		for (int i = 0; i < 4; i++) {
			GameObject go = boosters[i];
			int type = int.Parse(go.name.Split('_')[1]);

			if (FieldData.main.boosters.Contains(new BoosterObj(type, 1))) {
				numberBoosterObjects[i].SetActive(true);
				// Contains only answers whether the booster is owned; Find then fetches the stored
				// entry by id to read its count.
				int number = FieldData.main.boosters.Find(delegate(BoosterObj b){return b.id == type;}).number;
				numberBoosterObjects[i].transform.Find("Text").GetComponent<Text>().text = number.ToString();
			}else{
				numberBoosterObjects[i].SetActive(false);
			}
		}

		// Dictionary.Add throws on a duplicate name, so target objects need unique names and
		// Initialize must run only once; the boosterStrings.Add calls below have the same limit.
		for (int k = 0; k < target.Length; k++) {
			TargetGUIs.Add (target [k].name, target[k]);
		}

		// The target enum's ToString must equal one panel's name, or the indexer in
		// InitializeTarget throws KeyNotFoundException.
		this.InitializeTarget (DataAssistant.main.levelProfile.target.ToString ());

		for (int j = 0; j < 4; j++) {
			boosters [j].transform.Find ("mask").gameObject.SetActive (false);
		}

		boosterStrings.Add (ConstantObj.FreeMove, "Use the Free Move to move an \n  item freely, even without a match!");
		boosterStrings.Add (ConstantObj.MagicWand, "Use the Magic Wand to select 8 \n connecting items to destroy them");
		boosterStrings.Add (ConstantObj.MagicBroom, "Use the Broom to weep out an item \n from the game!");
	}

	void InitializeTarget(string strTarget){
		foreach (KeyValuePair<string, GameObject> item in TargetGUIs) {
			item.Value.SetActive(false);
		}
		TargetGUIs [strTarget].SetActive (true);
	}

	string currentTarget = string.Empty;

	/// <summary>
	/// currentTarget starts empty, so the first call plays no crush effect. The effect belongs to
	/// the outgoing target and is placed at that target's panel.
	/// </summary>
	public void ChangeTarget(string strTarget){
		if (currentTarget == strTarget) {
			return;
		}

		Debug.Log ("Change Target");

		GameObject effect;
		switch (currentTarget) {
		case "Score":
			break;
		case "Enemy":
			break;
		case "Ice":
			effect		= ContainAssistant.main.GetItem("IceCrush");
			effect.transform.position	= TargetGUIs [currentTarget].transform.position;
			Destroy(effect, 3);
			break;
		case "Mission":
			break;
		case "Web":
			effect		= ContainAssistant.main.GetItem("WebCrush");
			effect.transform.position	= TargetGUIs [currentTarget].transform.position;
			Destroy(effect, 3);
			break;
		}

		foreach (KeyValuePair<string, GameObject> item in TargetGUIs) {
			item.Value.SetActive(false);
		}

		TargetGUIs [strTarget].SetActive (true);

		// The banner and sound are skipped while the score is still 0, which keeps the switch
		// silent at level start.
		if(SessionAssistant.main.score != 0){
			AudioAssistant.Shot("change_target");

			GameObject obj		= ContainAssistant.main.GetItem("Score");
			obj.transform.position = Vector3.zero;

			switch(strTarget){
			case "Score":
				obj.GetComponentInChildren<TMPro.TextMeshPro>().text	= "Score Target !!!";
				TargetGUIs [strTarget].GetComponent<Animation>().Play("target1_anim");
				break;
			case "Enemy":
				obj.GetComponentInChildren<TMPro.TextMeshPro>().text	= "Enemy Target !!!";
				break;
			case "Ice":
				obj.GetComponentInChildren<TMPro.TextMeshPro>().text	= "Ice Target !!!";
				break;
			case "Mission":
				obj.GetComponentInChildren<TMPro.TextMeshPro>().text	= "Mission Target !!!";
				break;
			case "Web":
				obj.GetComponentInChildren<TMPro.TextMeshPro>().text	= "Web Target !!!";
				break;
			case "Collection":
				obj.GetComponentInChildren<TMPro.TextMeshPro>().text	= "Collecting Target !!!";
				break;
			}

			Destroy(obj, 4);
		}

		// Updated last because the crush switch above must see the previous target.
		currentTarget = strTarget;
	}

	/// <summary>
	/// Shows only the Score panel and leaves currentTarget as it was, so a later ChangeTarget still
	/// compares against the older value.
	/// </summary>
	public void ChangeScoreTarget(){
		foreach (KeyValuePair<string, GameObject> item in TargetGUIs) {
			item.Value.SetActive(false);
		}

		TargetGUIs ["Score"].SetActive (true);
	}

	/// <summary>
	/// Tutorial version of booster activation: it shows no notify popup and always advances the
	/// tutorial afterwards.
	/// </summary>
	public void OnUseBoosterTutorial(int type){
		Hashtable data = new Hashtable ();
		data.Add ("3", false);
	
		ControlAssistant.main.useBooster = true;
		BoosterSupport.main.ResetBooster ();
		switch (type) {
		case 4:
			if (!this.unableWizard) {
				FieldAssistant.main.EnableSlotCollider();
				BoosterSupport.main.MagicWizardExcute ();
				this.unableWizard = true;
			} else {
				ControlAssistant.main.useBooster = false;
			}
			break;
			
		case 3:
			BoosterSupport.main.Active_MagicWand ();
			FieldAssistant.main.EnableSlotCollider ();
			break;
			
		case 2:
			BoosterSupport.main.Active_FreeMove ();
			break;
		case 10:
			FieldAssistant.main.EnableSlotCollider ();
			BoosterSupport.main.Active_MagicBroom ();
			break;
		}

		Tutorial.main.NextTutorial ();
	}

	/// <summary>
	/// An unowned booster opens its popup page. An owned one resets any active booster, arms this
	/// one and shows a notify built from keys "1" title, "2" description, "4" sprite;
	/// boosterSprites is indexed 0 wand, 1 free move, 2 broom.
	/// </summary>
	public void OnClick_Booster(int type){
		if(!FieldData.main.boosters.Contains(new BoosterObj(type, 1)))
		{
			switch (type) {
			case 4:
				UIServer.main.ShowPage("MagicWizardPopup");
				AudioAssistant.Shot("open_popup");
				break;
				
			case 3:
				UIServer.main.ShowPage("MagicWandPopup");
				AudioAssistant.Shot("open_popup");
				break;
				
			case 2:
				UIServer.main.ShowPage("MagicFreeMovePopup");
				AudioAssistant.Shot("open_popup");
				break;
			case 10:
				UIServer.main.ShowPage("MagicBroomPopup");
				AudioAssistant.Shot("open_popup");
				break;
			}
		}else{
			Hashtable data = new Hashtable ();
			data.Add ("3", true);

			ControlAssistant.main.useBooster = true;
			BoosterSupport.main.ResetBooster ();
			switch (type) {
			case 4:
				if (!this.unableWizard) {
					FieldAssistant.main.EnableSlotCollider();
					BoosterSupport.main.MagicWizardExcute ();
					this.unableWizard = true;
				} else {
					ControlAssistant.main.useBooster = false;
				}
				break;
				
			case 3:
				BoosterSupport.main.Active_MagicWand ();
				FieldAssistant.main.EnableSlotCollider ();

				data.Add("1", "Magic Wand");
				data.Add("2", boosterStrings[ConstantObj.MagicWand]);
				data.Add("4", boosterSprites[0]);

				this.notifyBooster.SetActive(data);
				break;

			case 2:
				BoosterSupport.main.Active_FreeMove ();

				data.Add("1", "Free Move");
				data.Add("2", boosterStrings[ConstantObj.FreeMove]);
				data.Add("4", boosterSprites[1]);

				this.notifyBooster.SetActive(data);
				break;

			case 10:
				FieldAssistant.main.EnableSlotCollider ();
				Debug.Log("Broom2");
				BoosterSupport.main.Active_MagicBroom ();

				data.Add("1", "Magic Broom");
				data.Add("2", boosterStrings[ConstantObj.MagicBroom]);
				data.Add("4", boosterSprites[2]);

				this.notifyBooster.SetActive(data);
				break;
			}
		}
	}

	/// <summary>
	/// Ignores presses while animation is blocked, the game has ended or the session is waiting.
	/// Otherwise it disables the pressed button until EnableBooster runs, parses the type from the
	/// name's text after the first underscore, and sends it to the tutorial path only when the
	/// active tutorial expects this booster.
	/// </summary>
	public void OnClick_Booster(GameObject go){
		if (!SessionAssistant.main.CanIAnimate ()) {
			return;
		}
		if (ControlAssistant.main.endGame || SessionAssistant.main.wait) {
			return;
		}

		go.GetComponent<Button> ().interactable = false;
		ControlAssistant.main.useBooster = true;
		int type = int.Parse (go.name.Split ('_') [1]);
		SessionAssistant.main.amountScore = 1;

		if (Tutorial.main.isActive && Tutorial.main.booster == type) this.OnUseBoosterTutorial (type);
		else this.OnClick_Booster (type);
	}

	/// <summary>
	/// Reverses an activation in order: clears the flag, turns off slot colliders, resets booster
	/// state, re-enables all buttons and closes popups.
	/// </summary>
	public void CancelBooster(){
		ControlAssistant.main.useBooster = false;
		FieldAssistant.main.DisableSlotCollider ();
		BoosterSupport.main.ResetBooster ();
		EnableBooster ();
		this.notifyBooster.SetActive (false);
		UIServer.main.HideAll ();
	}

	public void EnableBooster(){
		print ("Enable Booster");
		for (int i = 0; i < this.boosters.Length; i++) {
			boosters[i].transform.GetComponentInChildren<Button>().interactable = true;
		}
	}

	public void ClosePopup(){
		this.notifyBooster.SetActive (false);
	}

	// Use this for initialization
	void Start () {
		// Sized for three stars; a stars object with more than three children throws
		// IndexOutOfRangeException.
		rectStars = new Transform[3];

		for (int i = 0; i < stars.transform.childCount; i++) {
			rectStars[i] = stars.transform.GetChild(i);
		}

		scoreBarImage = this.scoreBarObject.GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (scoreBarImage) {
			// Fill is score over third-star score, e.g. 1500 / 3000 gives 0.5; Image keeps
			// fillAmount within 0 to 1, so scores past the third star show a full bar.
			scoreBarImage.fillAmount = (float)SessionAssistant.main.score / (float)DataAssistant.main.levelProfile.thirdStarScore;
		}
	}
}
