using UnityEngine;
using System.Collections;

/// <summary>
/// A plain colour chip. Destroying it scores through its slot, counts it for a collection goal and
/// holds the session's matching counter while it vanishes.
/// </summary>
public class SimpleChip : MonoBehaviour {

	public Chip chip;

	void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleChip";
	}

	IEnumerator DestroyChipFunction () {
		SessionAssistant.main.matching++;
		if (chip.parentSlot) {
			Slot slot = chip.parentSlot.slot;
			slot.SetScore(ScoreConstant.ChipScore, System.Math.Max(1, SessionAssistant.main.amountScore));
			if (chip.id >= 0 && FieldAssistant.main.levelInfo.CheckChipById((ItemType)chip.id)) {
				GameObject item = ContainAssistant.main.GetItem("item");
				item.transform.position = transform.position;
				FieldAssistant.main.KillAnItem((ItemType)chip.id, item, slot.x > 4 ? -1 : 1);
			}
		}
		chip.ParentRemove();
		chip.PlayAnimation(Preference.AnimationNames[chip.id][8], false);
		yield return new WaitForSeconds(0.2f);
		SessionAssistant.main.matching--;
		Destroy(gameObject);
	}
}
