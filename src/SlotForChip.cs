using UnityEngine;

/// <summary>
/// The holder a chip sits in (Chip.parentSlot); it lives on the slot's own object.
/// </summary>
public class SlotForChip : MonoBehaviour {

	public Slot slot;
	public Chip chip;

	public Chip GetChip () {
		return chip;
	}

	/// <summary>
	/// Moves c into this slot: it leaves its old slot, the chip held here loses its slot, and c
	/// glides to the slot's position.
	/// </summary>
	public void SetChip (Chip c) {
		if (chip && chip != c && chip.parentSlot == this) chip.parentSlot = null;
		chip = c;
		if (!c) {
			SlotGravity.Wake();
			return;
		}
		if (c.parentSlot && c.parentSlot != this && c.parentSlot.chip == c) {
			c.parentSlot.chip = null;
			SlotGravity.Wake();
		}
		c.parentSlot = this;
		c.transform.SetParent(transform, true);
		if (c.transform.position != transform.position) c.SetMove(true);
	}

	/// <summary>
	/// An egg hatches: a narrow takes its place.
	/// </summary>
	public void BornChip () {
		Chip egg = chip;
		if (egg) {
			egg.ParentRemove();
			Destroy(egg.gameObject);
		}
		FieldAssistant.main.GetNewEnemy(6, slot.x, slot.y, transform.position);
	}
}
