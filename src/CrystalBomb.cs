/*
 * Detonates a crystal bomb in two phases around its own slot. Awake starts SecondDestroy, which
 * polls every 0.1 s until DestroyCrystal has finished the first blast and set readyDie.
 * DestroyCrystal plays the colour's crush clip and hits the ghost, web and ice on its own cell
 * plus the eight surrounding cells. SecondDestroy then waits for the chip to stop moving plus 2 s,
 * reports collection items, scores, hits the same eight cells again and destroys the object. Each
 * phase raises SessionAssistant.main.matching while it runs, and AnimationAssistant.main.swaping
 * stays set across the whole sequence.
 */
using UnityEngine;
using System.Collections;

public class CrystalBomb : MonoBehaviour {
	Chip chip;
	int birth;
	bool 
		mMatching = false;
	/// <summary>
	/// Keeps SessionAssistant.main.matching in step with this bomb: only a real change of value
	/// touches the shared counter, so setting true twice adds one, and a later false removes
	/// exactly that one.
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

	bool dele = false;
	bool wait = false;
	bool flag = false;
	float timeOut = 2.0f;
	float time_ = 2.0f;
	bool readyDie = false;

	void OnDestroy() {
		matching = false;
	}

	void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "CrystalBomb";
		// itemType keeps the original colour id; SecondDestroy later sets chip.id to -1 but still
		// reports collection with this value.
		chip.itemType = (ItemType)chip.id;
		birth = SessionAssistant.main.eventCount;

		StartCoroutine(SecondDestroy());
	
	}

	void Start () {
		// The creation sound plays only if the timer has begun or the score is nonzero, movesCount
		// differs from the level profile's moveCount, and more than 1 s has passed since the level
		// loaded.
		if((!SessionAssistant.main.beginTimer && (SessionAssistant.main.score == 0)) || SessionAssistant.main.movesCount==DataAssistant.main.levelProfile.moveCount){
		}else{
			if( Time.timeSinceLevelLoad > 1 ){
				AudioAssistant.Shot("CrystalBallCreation");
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
		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Crystal)){
			GameObject item;
			item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			// Cells with x above 4 pass -1 to KillAnItem and the rest pass 1: x = 6 gives -1, x =
			// 2 gives 1.
			int flipX = ((chip.parentSlot.slot.x>4) ? -1 : 1);
			FieldAssistant.main.KillAnItem(ItemType.Crystal, item, flipX);
		}
		yield return new WaitForSeconds(5.0f);
		matching = false;
		chip.ParentRemove();
		while(GetComponent<Animation>().isPlaying) {
			yield return 0;
		}
		Destroy (gameObject);
	}

	IEnumerator DestroyCrystal() {
		// Once readyDie is set, later calls return at once; a chip without a parent slot is marked
		// destroing and destroyed, which also stops SecondDestroy.
		if(readyDie)	yield break;
		if(!chip.parentSlot) {
			chip.destroing = true;
			Destroy (gameObject);
			yield break;
		}
		// Index 8 of the colour's list in Preference.AnimationNames, so chip.id must be 0 to 6
		// here.
		chip.PlayAnimation(Preference.AnimationNames[chip.id][8], true);
		GetComponent<Animation>().Play("CrystalWait");
		AnimationAssistant.main.swaping = true;
		SessionAssistant.main.matching++;
		GetComponent<ParticleControl>().play();
		AudioAssistant.Shot("CrystalBall");
	
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		
		FieldAssistant.main.GhostCrush(sx, sy);
		yield return new WaitForSeconds(0.1f);

		if( chip.parentSlot && chip.parentSlot.slot) {
			FieldAssistant.main.WebCrush(sx, sy);
			FieldAssistant.main.IceCrush(sx, sy);
			
			// These eight offsets cover every cell of the 3×3 block around (sx, sy) except the
			// centre, which the ghost, web and ice calls handle.
			NeighborMustDie(sx + 1, sy + 1);
			NeighborMustDie(sx + 1, sy + 0);
			NeighborMustDie(sx + 1, sy - 1);

			NeighborMustDie(sx - 1, sy + 1);
			NeighborMustDie(sx - 1, sy + 0);
			NeighborMustDie(sx - 1, sy - 1);

			NeighborMustDie(sx - 0, sy - 1);
			NeighborMustDie(sx - 0, sy + 1);
		}

		yield return new WaitForSeconds(0.1f);
		SessionAssistant.main.matching--;
		timeOut = Time.time;
		SessionAssistant.main.eventCount++;
		readyDie = true;
	}

	//이 시간 이후에 파괴 하지 않으면 자동으로 파괴
	IEnumerator SecondDestroy() {
		while(!readyDie) {
			yield return new WaitForSeconds(0.1f);
		}
		chip.id = -1;
		chip.powerId = -1;
		chip.destroing = false;
		
	
		if(!chip.parentSlot) {
			Destroy (gameObject);
			AnimationAssistant.main.swaping = false;
			yield break;
		}
		while(chip.move){
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(2.0f);
		SessionAssistant.main.matching++;
		
		
		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Crystal)){
			GameObject item;
			item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			int flipX = ((chip.parentSlot.slot.x>4) ? -1 : 1);
			FieldAssistant.main.KillAnItem(ItemType.Crystal, item, flipX);
		}
		
		if(FieldAssistant.main.levelInfo.CheckChipById(chip.itemType)){
			GameObject item;
			item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			int flipX = ((chip.parentSlot.slot.x>4) ? -1 : 1);
			FieldAssistant.main.KillAnItem(chip.itemType, item, flipX);
		}
		GameObject bump;
		bump = ContainAssistant.main.GetItem("CrystalBump");
		bump.transform.position = transform.position;

		yield return new WaitForSeconds(0.1f);

		GetComponent<Animation>().Play("CrystalBump");
		
		// Score multiplier capped at 2: an amountScore of 5 gives 2, and 1 gives 1.
		int amount = Mathf.Min(SessionAssistant.main.amountScore, 2);
		chip.parentSlot.slot.SetScore( ScoreConstant.CrystalDeadScore, amount); 
		

		
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;

		yield return new WaitForSeconds(0.1f);

		if( chip.parentSlot.slot) {
			FieldAssistant.main.WebCrush(sx, sy);
			FieldAssistant.main.IceCrush(sx, sy);
			
			NeighborMustDie(sx + 1, sy + 1);
			NeighborMustDie(sx + 1, sy + 0);
			NeighborMustDie(sx + 1, sy - 1);
			
			NeighborMustDie(sx - 1, sy + 1);
			NeighborMustDie(sx - 1, sy + 0);
			NeighborMustDie(sx - 1, sy - 1);
			
			NeighborMustDie(sx - 0, sy - 1);
			NeighborMustDie(sx - 0, sy + 1);
		}

		chip.ParentRemove();

		yield return new WaitForSeconds(0.1f);
		AudioAssistant.Shot("CrystalBall2");
		SessionAssistant.main.matching--;
		AnimationAssistant.main.swaping = false;
		while(GetComponent<Animation>().isPlaying) {
			yield return 0;
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Hits one cell; missing slots and rows 9 and up are skipped. A ghost takes the hit alone;
	/// otherwise enemy and web are crushed, and a chip with id at least 0 passes true to EnemyCrush
	/// and BlockCrush (others pass false), then takes ice damage and is destroyed. An empty cell
	/// gets only BlockCrush with false.
	/// </summary>
	void NeighborMustDie(int x, int y){

		Slot slot = FieldAssistant.main.GetSlot(x, y);
		
		if( slot ){
			if( y >= 9 ) return;

			if( slot.GetGhost() ){
				slot.GetGhost().GhostCrush();
			}else{

				FieldAssistant.main.EnemyCrush(x, y, false);
				FieldAssistant.main.WebCrush(x, y);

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
