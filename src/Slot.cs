using UnityEngine;

/// <summary>
/// A board cell "Slot_<x>x<y>": its chip (through slotForChip), the layers on it (block, ice, web,
/// ghost) and its neighbours by Side. gravity false keeps its chip in place (ice, full web, block,
/// tomb, bat).
/// </summary>
public class Slot : MonoBehaviour {

	public int x;
	public int y;
	public bool gravity = true;
	public bool beHided;
	public SlotForChip slotForChip;
	public SlotGravity slotGravity;
	/// <summary>
	/// Neighbours indexed by (int)Side. Top and Bottom pass over "through" cells.
	/// </summary>
	public Slot[] nearSlot = new Slot[9];

	Block block;
	Ice ice;
	Web web;
	Ghost ghost;

	public Slot this[Side side] {
		get {
			int i = (int)side;
			return i > 0 && i < nearSlot.Length ? nearSlot[i] : null;
		}
	}

	public Chip GetChip () {
		return slotForChip ? slotForChip.chip : null;
	}

	public void SetChip (Chip c) {
		slotForChip.SetChip(c);
	}

	public Block GetBlock () { return block; }
	public void SetBlock (Block b) { block = b; }
	public Ice GetIce () { return ice; }
	public void SetIce (Ice i) { ice = i; }
	public Web GetWeb () { return web; }
	public void SetWeb (Web w) { web = w; }
	public Ghost GetGhost () { return ghost; }
	public void SetGhost (Ghost g) { ghost = g; }

	/// <summary>
	/// True when the cell is taken by something that is not a colour piece or an enemy: a block, a
	/// bat, a bottle.
	/// </summary>
	public bool GetBlockByItem () {
		if (block) return true;
		Chip c = GetChip();
		return c && c.id < 0 && c.chipType != "Enemy";
	}

	/// <summary>
	/// A chip may come in when the cell is empty and no block fills it.
	/// </summary>
	public bool CanTake () {
		return !GetChip() && !block;
	}

	/// <summary>
	/// The first unused special next to this cell, diagonals included.
	/// </summary>
	public Chip GetBoosterNear (out Side side) {
		for (int i = 1; i < nearSlot.Length; i++) {
			Slot s = nearSlot[i];
			if (!s || s.y >= FieldAssistant.height || s.GetGhost()) continue;
			Chip c = s.GetChip();
			if (c && !c.eated && !c.destroing && (c.chipType == "FireBomb" || c.chipType == "CrystalBomb" || c.chipType == "BookBomb")) {
				side = (Side)i;
				return c;
			}
		}
		side = Side.Null;
		return null;
	}

	/// <summary>
	/// A spider moves in and eats the chip here.
	/// </summary>
	public void EatChip (Chip c) {
		Chip old = GetChip();
		if (old && old != c) old.EatChip();
		SetChip(c);
	}

	/// <summary>
	/// A narrow jumps here, eating the chip here, and leaves an egg in the cell it came from.
	/// </summary>
	public void LayChip (Chip c) {
		Slot from = c.parentSlot ? c.parentSlot.slot : null;
		EatChip(c);
		if (from && from != this) FieldAssistant.main.GetNewEnemy(5, from.x, from.y, from.transform.position);
	}

	/// <summary>
	/// A penguin freezes the chip here under one level of ice.
	/// </summary>
	public void FreezeChip () {
		if (!ice && GetChip()) FieldAssistant.main.GetNewIce(x, y, 1);
	}

	public void SetScore (int score, int amount) {
		if (!SessionAssistant.main) return;
		SessionAssistant.main.score += score * amount;
		NotificationCenter.DefaultCenter.PostNotification(this, "updateScore");
	}

	public void SetScore (int score) {
		SetScore(score, 1);
	}

	public void ChargeScore (int score, int amount) {
		SetScore(score, amount);
	}

	public void SetActiveLight (bool active) {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr) sr.color = active ? new Color(1f, 0.5f, 0.5f, 1f) : Color.white;
	}
}
