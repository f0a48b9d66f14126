/*
 * Turns one random chip of each color into a powerup and then detonates them. After waiting for
 * the chip's slot and for CanIWait, it raises matching and crushes enemy, block and web at the mix
 * slot. It then groups every SimpleChip that is not already being destroyed by id, picks one per
 * id, and replaces each with targetBomb, drawing a lightning line to it. The new powerups are
 * destroyed 0.2 s apart, and finally matching is lowered and the lock released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ColorMixEffect : BombMixEffect {

	public Powerup targetBomb;

	void Start () {
		StartCoroutine(MixEffect());
	}

	IEnumerator MixEffect(){
        yield return 0;

        var chip = GetChip ();
        while (chip.parentSlot == null){
            yield return 0;
        }
        transform.position = chip.parentSlot.transform.position;

                while (!SessionAssistant.main.CanIWait ()) {
					yield return 0;
				}

				SessionAssistant.main.matching++;

				AudioAssistant.Shot ("BookBombCrush");
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		FieldAssistant.main.EnemyCrush (sx, sy, true);
		FieldAssistant.main.BlockCrush (sx, sy, true);
		FieldAssistant.main.WebCrush (sx, sy);

		var allChips = FindObjectsOfType<SimpleChip> ();
		// Buckets are indexed by chip id, so ids must be 0 to 5 or the indexing throws.
		List<SimpleChip> [] sorted = new List<SimpleChip>[6];
		int[] count = new int[6];

		for (var i = 0; i < allChips.Length; i++) {
			if (allChips [i].chip.destroing)
				continue;
			count [allChips [i].chip.id]++;
			if (sorted [allChips [i].chip.id] == null)
				sorted [allChips [i].chip.id] = new List<SimpleChip> ();
			sorted [allChips [i].chip.id].Add (allChips [i]);
		}

		var target = new List<Chip> ();

		for (var i = 0; i < 6; i++) {
			if (sorted [i] != null && sorted [i].Count > 0)
				target.Add (sorted [i] [Random.Range (0, sorted [i].Count)].chip);
		}

		for (var i = 0; i < target.Count; i++) {
			if (target [i].parentSlot) {
				int x = target [i].parentSlot.slot.x;
				int y = target [i].parentSlot.slot.y;
				// The list entry is replaced by the new powerup, so the lightning color and the
				// later DestroyChip calls use it rather than the old chip.
				target[i] = FieldAssistant.main.AddPowerup (x, y, targetBomb);
				Lightning.CreateLightning (3, transform, target [i].transform, Chip.colors [target [i].id]);
				yield return new WaitForSeconds (0.1f);
			}
		}

		yield return new WaitForSeconds (0.3f);
		SessionAssistant.main.eventCount++;

		for (var i = 0; i < target.Count; i++) {
			if (target [i]) {
				target [i].DestroyChip ();
			}
			yield return new WaitForSeconds (0.2f);
		}

		yield return new WaitForSeconds (0.4f);

		SessionAssistant.main.matching--;
		destroingLock = false;
		DestroyChipFunction();


	}
}
