/*
 * Removes a bottle chip once it reaches the end of its column. Each frame, Update checks whether
 * the chip's slot is on row 0 or every lower-y slot in its column holds 2. When that holds while
 * SessionAssistant.main.CanIAnimate() is false, the bottle is marked. On a later such frame, it
 * starts a coroutine that scores, decrements the mission count, plays a sound, removes the chip
 * from its slot and waits for its Animation. After that, it presents the bottle in the UI or
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class Bottle: MonoBehaviour
{

	public Chip chip;
	/// <summary>
	/// Stage counter: 0 while waiting, 1 once the exit condition held, 2 after the destroy
	/// coroutine started, so it starts only once.
	/// </summary>
	int dead;
	private bool mMatching;
	SpriteRenderer sr;
	bool isEnable;

	/// <summary>
	/// The shared SessionAssistant.main.matching counter changes only when the flag actually flips,
	/// so each bottle adds at most one.
	/// </summary>
	public bool matching{
		get{
			return mMatching;
		}
		set {
			if (value == mMatching) {
				return;
			}
			mMatching = value;
			if (mMatching)
				SessionAssistant.main.matching++;
			else
				SessionAssistant.main.matching--;
		}

	}

	void Awake ()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "Bottle";
		sr = GetComponentInChildren<SpriteRenderer> ();
		chip.id = -4;
	}
	public void InitializeBottle(){
		sr.enabled = false;
	}

	void OnDestroy ()
	{
		// Drops this bottle's share of the shared counter if it is still flagged.
		matching = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (dead == 0 ) {
			int y = chip.parentSlot.slot.y;
			int x = chip.parentSlot.slot.x;
			bool isOk = true;
			for (int i = y - 1; i >= 0; i--) {

				if (FieldAssistant.main.field.slots[x,i] != 2) {
					isOk = false;
					break;
				}
			}
			if (chip.parentSlot.slot.y == 0 || isOk == true ) {
				if (SessionAssistant.main.CanIAnimate () == false) {
					dead = 1;
				}
			}
		}
		// InitializeBottle hides the sprite; it reappears once the slot's y is below 9.
		if (dead == 0 && chip.parentSlot && chip.parentSlot.slot.y < 9 && sr.enabled == false) {
			sr.enabled = true;
		}
		if (dead == 1 && SessionAssistant.main.CanIAnimate () == false) {
			dead = 2;
			StartCoroutine (DestroyBottleFunction ());
			DestroyBottle ();
			Debug.LogWarning ("Ondestroy bottle");
		}
	}

	void DestroyBottle(){
		transform.position -= new Vector3 (0, Time.deltaTime * 100, 0);
	}

	IEnumerator DestroyBottleFunction(){
		Vector3 pos = chip.transform.position;
		chip.parentSlot.slot.SetScore (ScoreConstant.MissionScore,1);
		SessionAssistant.main.mission--;
		Debug.Log ("Receiver destroyBottle");
		matching = true;
		AudioAssistant.Shot ("BottleCrush");

		yield return new WaitForSeconds (0.1f);
		matching = false;
		chip.ParentRemove ();
		// Presenting waits until the Animation component stops playing.
		while (GetComponent<Animation> ().isPlaying) {
			yield return 0;
		}
		if (DataAssistant.main.levelProfile.target == FieldTarget.Mission) {
			sr.sortingLayerName = "UI";
			sr.sortingOrder = 10;
			FieldAssistant.main.PresentDetailMatch (this.gameObject, FieldTarget.Mission, 0.7f);
		} else {
			Destroy (this.gameObject);
		}
			
	}
}
