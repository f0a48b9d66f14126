using UnityEngine;

/// <summary>
/// Gravity of one slot: a chip falls into an empty slot below, or diagonally into one nothing can
/// reach from straight above; the top slot of a column makes new chips. Meanwhile the session's
/// gravity counter is held up.
/// </summary>
public class SlotGravity : MonoBehaviour {

	public Slot slot;

	static int version;
	static bool busy;
	static bool holding;
	static int wakeFrame = -1;
	static int lateFrame = -1;
	int stamp = -1;
	bool source;

	/// <summary>
	/// The layers changed (ghost, ice, web, block, bat gone): shading is worked out again.
	/// </summary>
	public static void Reshading () {
		version++;
	}

	/// <summary>
	/// A slot was emptied: the board counts as moving until the next frame has looked at it.
	/// </summary>
	public static void Wake () {
		wakeFrame = Time.frameCount;
		Hold(true);
	}

	public static void Clear () {
		holding = false;
		busy = false;
	}

	static void Hold (bool on) {
		if (on == holding || !SessionAssistant.main) return;
		holding = on;
		if (on) SessionAssistant.main.gravity++;
		else if (SessionAssistant.main.gravity > 0) SessionAssistant.main.gravity--;
	}

	bool IsGenerator () {
		return !slot[Side.Top] && slot.y == FieldAssistant.main.field.height + FieldAssistant.main.field.subY - 1;
	}

	static bool Passable (Slot s) {
		if (!s.gravity || s.GetBlock() || s.GetGhost()) return false;
		Chip c = s.GetChip();
		return !c || c.CanMove();
	}

	/// <summary>
	/// Whether chips can reach this slot straight from above.
	/// </summary>
	bool Source () {
		int key = version * 100000 + Time.frameCount;
		if (stamp == key) return source;
		stamp = key;
		Slot top = slot[Side.Top];
		source = top ? top.slotGravity.Source() && Passable(top) : IsGenerator();
		return source;
	}

	void Update () {
		if (!FieldAssistant.main || FieldAssistant.main.field == null || !SessionAssistant.main) return;
		Chip c = slot.GetChip();
		if (!c) {
			if (slot.CanTake() && IsGenerator()) {
				int id = Random.Range(0, FieldAssistant.main.field.chipCount);
				FieldAssistant.main.GetNewSimpleChip(slot.x, slot.y, slot.transform.position + new Vector3(0, 1, 0), id);
				busy = true;
			}
			return;
		}
		if (!slot.gravity || slot.GetGhost() || !c.CanMove()) return;
		Slot target = slot[Side.Bottom];
		if (!target || !target.CanTake()) {
			target = null;
			Slot left = slot[Side.BottomLeft], right = slot[Side.BottomRight];
			if (left && left.CanTake() && !left.slotGravity.Source()) target = left;
			else if (right && right.CanTake() && !right.slotGravity.Source()) target = right;
		}
		if (target) {
			target.SetChip(c);
			busy = true;
		}
	}

	void LateUpdate () {
		if (lateFrame == Time.frameCount) return;
		lateFrame = Time.frameCount;
		Hold(busy || wakeFrame == Time.frameCount);
		busy = false;
	}
}
