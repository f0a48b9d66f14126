/*
 * Blasts a range of cells from a fire bomb's own slot when DestroyChipFunction runs. The blast
 * scores, reports collection items, crushes ghost, web and ice at its own cell and removes the
 * chip from its slot. It then sends each cell returned by GetRangeOfSlot through NeighborMustDie.
 * EatChipFunction and MixChipFunction are other exits that hold the shared matching counter, then
 * remove and destroy the object.
 */
using UnityEngine;
using System.Collections;

public class FireBomb : MonoBehaviour {
	Chip chip;
	int birth;
	bool 
		mMatching = false;
	/// <summary>
	/// Same counting rule as the crystal bomb: only real changes move the shared counter.
	/// </summary>
	bool
		matching {
		get {
			return mMatching;		
		}
		set {
			if(value==mMatching) {
				return;
			}
			mMatching = value;
			if(mMatching) {
				SessionAssistant.main.matching++;
			}
			else {
				SessionAssistant.main.matching--;
			}
		}
	}



	void OnDestroy() {
		matching = false;
	}

	void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "FireBomb";
		chip.itemType = (ItemType)chip.id;
		birth = SessionAssistant.main.eventCount;
		
	}

	void Start () {
		if((!SessionAssistant.main.beginTimer && (SessionAssistant.main.score == 0)) || SessionAssistant.main.movesCount==DataAssistant.main.levelProfile.moveCount){
		}else{
			if( Time.timeSinceLevelLoad > 1 ){
				AudioAssistant.Shot("MagicFireCreation");
			}
		}
	}

	IEnumerator EatChipFunction() {
		Debug.Log("Receiver eatChip");
		matching = true;
		yield return new WaitForSeconds(0.1f);
		matching = false;
		chip.ParentRemove();
		while(GetComponent<Animation>().isPlaying) {
			yield return 0;
		}
		Destroy (gameObject);

	}
	
	IEnumerator MixChipFunction() {
		Debug.Log("Receiver eatChip");
		matching = true;
		GetComponent<Animation>().Play("Minimizing");
		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Fire)){
			GameObject item;
			item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			int flipX = ((chip.parentSlot.slot.x>4) ? -1 : 1);
			FieldAssistant.main.KillAnItem(ItemType.Fire, item, flipX);
		}
		
		// Holds the counter for 5 s while Minimizing plays, then removes the chip.
		yield return new WaitForSeconds(5.0f);
		matching = false;
		chip.ParentRemove();
		while(GetComponent<Animation>().isPlaying) {
			yield return 0;
		}
		Destroy (gameObject);
	}

	IEnumerator DestroyChipFunction() {
		// A bomb born in the current event, while eventCount still equals birth, ignores the hit
		// unless a booster is in use, and destroing is reset.
		if(birth == SessionAssistant.main.eventCount && !ControlAssistant.main.useBooster) {
			chip.destroing = false;
			yield break;
		}
		matching = true;
		
		int amount = Mathf.Min(SessionAssistant.main.amountScore, 2);
		chip.parentSlot.slot.SetScore( ScoreConstant.FireDeadScore, amount); 
		GetComponent<Animation>().Play("SimpleBump");
		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Fire)){
			GameObject item;
			item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			int flipX = ((chip.parentSlot.slot.x>4) ? -1 : 1);
			FieldAssistant.main.KillAnItem(ItemType.Fire, item, flipX);
		}
		
		if(FieldAssistant.main.levelInfo.CheckChipById(chip.itemType)){
			GameObject item;
			item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			int flipX = ((chip.parentSlot.slot.x>4) ? -1 : 1);
			FieldAssistant.main.KillAnItem(chip.itemType, item, flipX);
		}
		yield return new WaitForSeconds(0.1f);
		
		AudioAssistant.Shot("MagicFire");
		
		if( !chip.parentSlot ) {
			Destroy (gameObject);
			yield break;
		}
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;

		FieldAssistant.main.GhostCrush(sx, sy);
		chip.ParentRemove();
		FieldAssistant.main.WebCrush(sx, sy);
		FieldAssistant.main.IceCrush(sx, sy);
		GameObject crushEffect = ContainAssistant.main.GetItem("SimpleBombCrush");
		crushEffect.transform.position = transform.position;
		
		// Each returned Vector2 is cast to integer cell coordinates; GetRangeOfSlot decides which
		// cells are in range.
		System.Collections.Generic.List<Vector2> slots = FieldAssistant.main.field.GetRangeOfSlot(sx, sy);
		foreach(Vector2 item in slots){
			NeighborMustDie((int)item.x, (int)item.y);
		}
		// Keeps the counter raised 0.5 s after the hits, then waits out any playing animation
		// before destroying.
		yield return new WaitForSeconds(0.5f);
		matching = false;
		while(GetComponent<Animation>().isPlaying) {
			yield return 0;
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Unlike the crystal bomb's version, the row check comes first, the web uses WebCrushOne and
	/// there is no initial EnemyCrush; a chip with id at least 0 passes true to EnemyCrush and
	/// BlockCrush, and others pass false.
	/// </summary>
	void NeighborMustDie(int x, int y){
		if( y >= 9 ) return;

		Slot slot = FieldAssistant.main.GetSlot(x, y);
		
		if( slot ){
			if( slot.GetGhost() ){
				slot.GetGhost().GhostCrush();
			}else{
				
				FieldAssistant.main.WebCrushOne(x, y);
				
				if( slot.GetChip() ){
					if( slot.GetChip().id >= 0 ){
						FieldAssistant.main.EnemyCrush(x, y, true);
						FieldAssistant.main.BlockCrush(x, y, true);
					}else{
						FieldAssistant.main.EnemyCrush(x, y, false);
						FieldAssistant.main.BlockCrush(x, y, false);
					}
					FieldAssistant.main.IceCrush(x, y);
					slot.GetChip().DestroyChip();
				}else{
					FieldAssistant.main.BlockCrush(x, y, false);
				}
			}
		}
		
	}
}
