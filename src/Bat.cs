/*
 * A bat chip that, when clicked while no bat is busy, picks three target slots and flies three
 * child bat objects to them. The targets come from SessionAssistant.main.FindAuthority and are
 * topped up with random occupied slots. After three seconds each target is cleared and the bat
 * destroys itself. The static isActive flag blocks clicks on every bat until that clear ends.
 * Initialize lifts the bat's mesh into the UI sorting layer on level 10 at Slot_7x8, and
 * ReleaseHightlight puts it back to Default order 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bat : MonoBehaviour {

	public Slot slot;
	public Chip chip;
	private List<Slot> slots;
	/// <summary>
	/// Static, so it is shared by all Bat instances. BatCrush sets it and ActiveBat clears it, so
	/// OnMouseDown on any bat does nothing in between.
	/// </summary>
	public static bool isActive = false;
	public GameObject Item;
	public GameObject[] childBat;
	public GameObject[] parent;
	private void Awake() {
		chip = GetComponent<Chip>();
		chip.chipType = "Bat";
		chip.id = -6;
		chip.powerId = -6;

	}
	private void Start() {
		slots = new List<Slot>();
	}
	public void Initialize() {
		if (DataAssistant.main.levelProfile.level == 10 && slot.name == "Slot_7x8"){
			MeshRenderer mesh = GetComponentInChildren<MeshRenderer>();
			mesh.sortingOrder = 20;
			mesh.sortingLayerName = "UI";
		}
	}

	public void ReleaseHightlight() {
		MeshRenderer mesh = GetComponentInChildren<MeshRenderer>();
		mesh.sortingOrder = 3;
		mesh.sortingLayerName = "Default";
	}

	public void BatCrush() {
		if (Tutorial.main.isActive && Tutorial.main.isActive && DataAssistant.main.levelProfile.level == 10) {
			Tutorial.main.NextTutorial();
			 FieldData.main.RemoveTutorial(10,new BoosterObj(ConstantObj.MagicBat, 1));
		}
		AudioAssistant.Shot("bird");
		isActive = true;
		slot.gravity = true;
		// Field
		int x = slot.x;
		int y = slot.y;
		FieldAssistant.main.field.bat[x,y] = false;
		slots = SessionAssistant.main.FindAuthority();
		// This tops the list up to three targets. For example, if FindAuthority returns 1 slot,
		// count is 2 and two random slots are added. If it returns more than 3, count is negative,
		// the loop is skipped and only the first three are used.
		int count = 3 - slots.Count;
		int index = 0;
		if (slots.Count < 3) {
			while (index < count)
			{
				// The upper bound of the int Random.Range is exclusive, so x1 and y1 fall in 0..7.
				// The key x*18+y only serves to compare a candidate with the bat's own cell. The
				// loop keeps drawing until it has enough slots that hold a chip.
				int x1 = Random.Range(0,8);
				int y1 = Random.Range(0,8);
				int cell = x1 * 18 + y1;
				Slot mSlot = FieldAssistant.main.GetSlot(x1,y1);	
				int self = slot.x * 18 + slot.y;
				if (mSlot && self != cell && mSlot.GetChip())
				{
					slots.Add(mSlot);
					index++;
				}
			}
		}
		for (int i = 0; i < 3; i++) {
			// The name "5" matters because BirdFlyFollowPath.SetPath finds waypoints by the names
			// "1" to childCount. This point becomes the last stop when it is the parent's fifth
			// child.
			GameObject waypoint = new GameObject("5");
            waypoint.transform.SetParent(parent[i].transform, true);
            waypoint.transform.position = slots[i].transform.position;
			childBat[i].SetActive(true);
			childBat[i].GetComponent<BirdFlyFollowPath>().Tween();
		}
		// The 3-second wait in ActiveBat matches the 3-second flight started by
		// BirdFlyFollowPath.Tween.
		StartCoroutine(ActiveBat());
		Destroy(Item);
		SlotGravity.Reshading();
	}

	IEnumerator ActiveBat() {
        yield return new WaitForSeconds(3f);
		for(int i = 0; i < 3; i++) {
			Slot slot = slots[i];
			ClearSlot(slot);
		}
		SessionAssistant.main.eventCount++;
		isActive = false;
		Destroy(this.gameObject);
	}
	/// <summary>
	/// A ghost takes the hit on its own and nothing else is crushed. Otherwise the flag passed to
	/// EnemyCrush and BlockCrush is true for chip ids of 0 or more and false for negative ids. An
	/// empty slot gets BlockCrush(false).
	/// </summary>
	private void ClearSlot(Slot slot) {
        int x = slot.x;
        int y = slot.y;

        if (slot.GetGhost()) {
            slot.GetGhost().GhostCrush();
            return;
        }
        Chip chip = slot.GetChip();
        if (chip) {
            chip.DestroyChip();
            if (chip.id >= 0) {
                FieldAssistant.main.EnemyCrush(x,y,true);
                FieldAssistant.main.BlockCrush(x, y,true);
            } else {
                FieldAssistant.main.EnemyCrush(x,y,false);
                FieldAssistant.main.BlockCrush(x, y,false);
            }
            FieldAssistant.main.IceCrush(x, y);
        } else {
            FieldAssistant.main.BlockCrush(x, y,false);
        }
        FieldAssistant.main.WebCrush(x,y);
    }

	void OnMouseDown() {
		if (!isActive) {
			BatCrush();
		}
	}
	
}
