/*
 * Runs a fixed board enemy that loses one age point per hit, with the same isCrush guard and
 * Recover delay as the moving enemy. At zero it scores, clears its enemy grid cell, lowers the
 * session tomb count, sets its slot's gravity and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class StaticEnemy : Enemy {
	public Chip chip;
	public Slot slot;

	public override void Awake () {
		base.Awake();
		chip = GetComponent<Chip>();
		chip.chipType = "Enemy";
		chip.id = -2;
		chip.powerId = -1;
		chip.SetEnemyAnimation();
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void DestroyEnemy() {
		if(!isCrush) {
			isCrush = true;
			StartCoroutine("IDestroyEnemyFunction");
		}
	}
	
	IEnumerator Recover() {
		yield return new WaitForSeconds(0.5f);
		isCrush = false;
	}
	
	IEnumerator IDestroyEnemyFunction() {
		age--;
		// Using age >= 0 lets the label show 0 before removal.
		if(age >= 0){
			GetComponentInChildren<TMPro.TextMeshPro>().text = age.ToString();
		}
		if(this is Tomb){
			GetComponent<Animation>().Play("TombDamaged");
			AudioAssistant.Shot("TombstoneDamaged");
		}
		
		if(age == 0) {
				
			
			SessionAssistant.main.tomb--;
			
			
			// Requires slot to be assigned before the final hit.
			slot.SetScore( ScoreConstant.EnemyScore, 1);
			FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;
			
			matching = true;
			yield return new WaitForSeconds(0.1f);
			
		
	
			if(DataAssistant.main.levelProfile.target == FieldTarget.Enemy) {
				FieldAssistant.main.PresentDetailMatch(gameObject, FieldTarget.Enemy, 0.7f);
				yield return new WaitForSeconds(0.5f);
			}
				
			matching = false;

			slot.gravity = true;
			AnimationAssistant.main.swaping = false;
			while(GetComponent<Animation>().isPlaying) {
				yield return 0;
			}
			Destroy (gameObject);
		}else{
			yield return new WaitForSeconds(1.0f);
			StartCoroutine(Recover());
		}
	}
}
