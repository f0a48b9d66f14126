/*
 * Runs a combo effect that turns every same-id chip on the board into a powerup and later destroys
 * them all. It waits for the host chip to land in a slot, then waits for the session before
 * raising `matching`. Next it converts the qualifying chips, drives the book lightning visual, and
 * pauses 1.5 s before destroying the converted chips. Chips under ice are not converted; their ice
 * is cracked one by one afterwards. `matching` is lowered again near the end, and the crushes at
 * the saved origin, the lightning shutdown and `DestroyChipFunction` run last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CrystalBookMixEffect : BombMixEffect
{
	/// <summary>
	/// Powerup placed in the slot of each qualifying chip.
	/// </summary>
	public Powerup targetBomb;

	List<Chip> crystalBombs;
	bool readyExplore;
	void Start()
	{
		StartCoroutine(MixEffect());
	}
	IEnumerator MixEffect()
	{
		yield return 0;
		Chip chip = GetChip();
		// Later steps read slot coordinates, so frames pass until the chip has a parent slot.
		while(chip.parentSlot == null)
			yield return 0;
		transform.position = chip.parentSlot.transform.position;
		chip.parentSlot.slot.SetScore(ScoreConstant.CrystalBookMixScore);
		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Book))
		{
			GameObject fly = ContainAssistant.main.GetItem("item");
			fly.transform.position = transform.position;
			// Slots right of column 4 fly with -1, the rest with 1; for example, x=6 gives -1 and
			// x=2 gives 1.
			int direction = chip.parentSlot.slot.x > 4 ? -1 : 1;
			FieldAssistant.main.KillAnItem(ItemType.Book, fly, direction);
		}

		while(!SessionAssistant.main.CanIWait())
			yield return 0;
		// This raise is paired with the decrement further down, so every run of the coroutine has
		// to reach it.
		SessionAssistant.main.matching++;

		SessionAssistant.main.ShowEmotional("Crystal Storm");
		AudioAssistant.Shot("BookBombCrush");
		// The origin is saved here because the crushes at the end target this cell.
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;

		// Qualifying chips share this effect's `id`, sit in a slot without ice or ghost, and are
		// in a row below 9.
		Chip[] allChips = FindObjectsOfType<Chip>().Where(c=>c.id == id && c.parentSlot && c.parentSlot.slot.GetIce() == null && c.parentSlot.slot.GetGhost() == null && c.parentSlot.slot.y < 9).ToArray();
		// Iced chips get no powerup; they are only cracked in the loop further down.
		Chip[] allIceChips = FindObjectsOfType<Chip>().Where(c=>c.id == id && c.parentSlot && c.parentSlot.slot.GetIce() != null && c.parentSlot.slot.GetGhost() == null).ToArray();
		List<Chip> target = new List<Chip>(allChips);

		ControlBoltLightning.main.ControlLightningBook(allChips, allIceChips);

		for(int i = 0; i < target.Count; i++)
		{
			if(target[i].parentSlot == null)
				continue;
			if(target[i].parentSlot.slot.GetGhost() != null)
				continue;
			int x = target[i].parentSlot.slot.x;
			int y = target[i].parentSlot.slot.y;
			// The list entry is replaced by the new powerup, so the destroy loop removes the
			// powerups; skipped entries keep their original chip.
			target[i] = FieldAssistant.main.AddPowerup(x,y,targetBomb);
		}

		yield return new WaitForSeconds(1.5f);

		chip.parentSlot.slot.gravity = true;
		sideSlot.gravity = true;

		if(FieldAssistant.main.levelInfo.CheckChipById((ItemType)id))
		{
			GameObject fly = ContainAssistant.main.GetItem("item");
			fly.transform.position = transform.position;
			int direction = chip.parentSlot.slot.x > 4 ? -1 : 1;
			FieldAssistant.main.KillAnItem((ItemType)id, fly, direction);
		}

		SessionAssistant.main.eventCount++;

		for(int i = 0; i < target.Count; i++)
		{
			// The null check skips entries whose Unity object is already gone.
			if(target[i]) target[i].DestroyChip();
		}

		for(int i = 0; i < allIceChips.Length; i++)
		{
			allIceChips[i].CrushIce();
			// Cracks are staggered by 0.1 s each, so 5 iced chips add 0.5 s.
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.3f);

		SessionAssistant.main.matching--;

		FieldAssistant.main.EnemyCrush(sx, sy, true);
		FieldAssistant.main.BlockCrush(sx, sy, false);
		FieldAssistant.main.WebCrushOne(sx, sy);

		destroingLock = false;

		ControlBoltLightning.main.DeActiveLightningBook();

		DestroyChipFunction();
	}
	IEnumerator DestroyAllCrystal()
	{
		while(destroingLock)
			yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(1f);
		GetChip().parentSlot.slot.gravity = true;
		sideSlot.gravity = true;
		SessionAssistant.main.matching++;
		for(int i = 0; i < crystalBombs.Count; i++)
		{
			if(crystalBombs[i]) crystalBombs[i].DestroyChip();
		}
		yield return new WaitForSeconds(0.3f);
		SessionAssistant.main.matching--;
		DestroyChipFunction();
	}
}
