/*
 * Runs a moving board enemy that loses one age point per hit and dies at zero. Awake marks its
 * chip as an enemy with id -2, and Start shows the age on a child label. DestroyEnemy starts
 * IDestroyEnemyFunction only while isCrush is clear, so later hits are ignored until Recover
 * clears it.
 */
using UnityEngine;
using System.Collections;

public class MovementEnemy : Enemy {
	public Chip chip;

	public override void Awake () {
		base.Awake();
		chip = GetComponent<Chip>();
		chip.chipType = "Enemy";
		chip.id = -2;
		chip.powerId = -1;
		chip.SetEnemyAnimation();
	}

	void Start() {
		GetComponentInChildren<TMPro.TextMeshPro>().text = age.ToString();
	}

	public void PlayAnimation(string name, int flipX, int flipY) {
		// flipX and flipY mirror the ticker; PlayIdleAnimation resets the scale to one.
		chip.ticker.transform.localScale = new Vector3(flipX, flipY, 1);
		chip.PlayAnimation(name, true);
	}

	public void PlayIdleAnimation() {
		chip.ticker.transform.localScale = Vector3.one;
		chip.PlayAnimation("idle", true);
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
		PlayAnimation("crush", 1, 1);

		age--;
		if(this is Frog){
			AudioAssistant.Shot("frogCrush");
		}else if(this is Spider){
			AudioAssistant.Shot("spiderCrush");
		}else if(this is Penguine){
			AudioAssistant.Shot("penguine_damage");
		}else{
			AudioAssistant.Shot("narrow_damage");      
		}

		if(age > 0){
			GetComponentInChildren<TMPro.TextMeshPro>().text = age.ToString();
		}

		// At zero the subtype's session counter changes, the enemy grid cell is cleared and the
		// kill scores once.
		if(age == 0) {
			if(this is Spider){
				FieldAchievement.main.UpdateDestroyedSpider();
				SessionAssistant.main.spider--;
			}else if(this is Frog){
				SessionAssistant.main.frog--;
			}else if(this is Penguine){
				SessionAssistant.main.penguine--;
			}else if(this is Narrow){
				SessionAssistant.main.narrow_die++;
				FieldAssistant.main.field.narrowNumber--;
			}

            FieldAssistant.main.field.enemy[chip.parentSlot.slot.x, chip.parentSlot.slot.y] = 0;
			chip.parentSlot.slot.SetScore( ScoreConstant.EnemyScore, 1);
            PlayAnimation("death", 1, 1);
            
            matching = true;
			yield return new WaitForSeconds(0.1f);
			
			

			if(DataAssistant.main.levelProfile.target == FieldTarget.Enemy) {
				FieldAssistant.main.PresentDetailMatch(chip.ticker.gameObject, FieldTarget.Enemy, 0.7f);
				yield return new WaitForSeconds(0.5f);
			}
			
			matching = false;
			chip.ParentRemove();
			AnimationAssistant.main.swaping = false;
			while(GetComponent<Animation>().isPlaying) {
				yield return 0;
			}
			Destroy (gameObject);
		}else{
			// A surviving enemy ignores hits for 1 s plus Recover's 0.5 s; with the default age of
			// 5, five hits at least 1.5 s apart are needed.
			yield return new WaitForSeconds(1.0f);
			StartCoroutine(Recover());
			PlayIdleAnimation();
		}
	}
}
