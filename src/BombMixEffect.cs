using UnityEngine;

/// <summary>
/// Base of the effects two swapped specials make. The effect is a chip of its own, put in the first
/// special's slot; sideSlot is the other special's slot and id the colour it works on. While
/// destroingLock holds, blasts reaching the effect leave it alone.
/// </summary>
public abstract class BombMixEffect : MonoBehaviour {

	public bool destroingLock = true;
	public Slot sideSlot;
	public int id;

	Chip chip;

	public Chip GetChip () {
		if (!chip) chip = GetComponent<Chip>();
		return chip;
	}

	public void DestroyChipFunction () {
		if (destroingLock) return;
		if (GetChip()) GetChip().ParentRemove();
		Destroy(gameObject);
	}
}
