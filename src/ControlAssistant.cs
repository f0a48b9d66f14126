using UnityEngine;

/// <summary>
/// Turns the player's press on the board into a swap: a drag from a cell toward a neighbour, or a
/// press on one cell and then on a neighbour. Idle while a booster is in use or the level is over.
/// </summary>
public class ControlAssistant : MonoBehaviour {

	public static ControlAssistant main;

	public bool useBooster = false;
	public bool endGame = false;

	Slot pressed;
	Slot selected;
	Vector3 pressPoint;

	void Awake () {
		main = this;
	}

	void Update () {
		if (useBooster || endGame || FieldData.unable || Time.timeScale == 0 || !FieldAssistant.main || FieldAssistant.main.field == null) {
			pressed = selected = null;
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			Slot s = SlotAt(Input.mousePosition);
			if (selected && s && Mathf.Abs(selected.x - s.x) + Mathf.Abs(selected.y - s.y) == 1) {
				Swap(selected, s);
				return;
			}
			pressed = selected = s;
			pressPoint = World(Input.mousePosition);
		} else if (pressed && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))) {
			Vector3 d = World(Input.mousePosition) - pressPoint;
			if (d.magnitude > 0.5f) Swap(pressed, Toward(pressed, d));
			else if (Input.GetMouseButtonUp(0)) pressed = null;
		}
	}

	void Swap (Slot a, Slot b) {
		pressed = selected = null;
		if (a && b) AnimationAssistant.main.SwapTwoItem(a, b);
	}

	Slot Toward (Slot s, Vector3 d) {
		if (Mathf.Abs(d.x) >= Mathf.Abs(d.y)) return FieldAssistant.main.GetSlot(s.x + (d.x > 0 ? 1 : -1), s.y);
		return FieldAssistant.main.GetSlot(s.x, s.y + (d.y > 0 ? 1 : -1));
	}

	static Vector3 World (Vector3 screen) {
		Ray ray = Camera.main.ScreenPointToRay(screen);
		return ray.origin + ray.direction * (0 - ray.origin.z) / ray.direction.z;
	}

	/// <summary>
	/// The board cell under a screen point: that of the collider hit (slot, chip or block).
	/// </summary>
	Slot SlotAt (Vector3 screen) {
		Vector3 p = World(screen);
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(p.x, p.y), Vector2.zero);
		if (!hit.transform) return null;
		Slot s = hit.transform.GetComponent<Slot>();
		if (s) return s;
		Chip c = hit.transform.GetComponent<Chip>();
		if (c && c.parentSlot) return c.parentSlot.slot;
		Block b = hit.transform.GetComponent<Block>();
		return b ? b.slot : null;
	}
}
