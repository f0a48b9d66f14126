/*
 * Runs a combo effect that sweeps a moving core down a band of three columns and then across a
 * band of three rows through the host chip's cell. It waits for the chip to be placed and for
 * `CanIMatch`, then raises `matching` and `eventCount`. Next it plays the animation and crushes
 * the origin before running the two sweeps. `Crush` clears one cell per call, with 0.2 s between
 * steps. Once `matching` is lowered, it waits for the animation to end, restores gravity, clears
 * `destroingLock`, resets matching and destroys the chip.
 */
using UnityEngine;
using System.Collections;

public class CrystalCrystalMixEffect : BombMixEffect
{
	int sx;
	int sy;

	public GameObject core;
	public GameObject coreVer;

	Vector3 firstPos;

	void Start()
	{
		// This start point is replaced by the chip's position before the core moves.
		firstPos = core.transform.position;
		StartCoroutine(MixEffect());
	}

	IEnumerator MixEffect ()
	{
		yield return 0;
		Chip chip = GetChip();
		while(chip.parentSlot == null)
			yield return 0;
		transform.position = chip.parentSlot.transform.position;
		chip.parentSlot.slot.SetScore(ScoreConstant.CrystalCrystalMixScore);
		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Crystal))
		{
			GameObject fly = ContainAssistant.main.GetItem("item");
			fly.transform.position = transform.position;
			int direction = chip.parentSlot.slot.x > 4 ? -1 : 1;
			FieldAssistant.main.KillAnItem(ItemType.Crystal, fly, direction);
		}
		
		while(!SessionAssistant.main.CanIMatch())
			yield return 0;
		
		SessionAssistant.main.matching++;

		SessionAssistant.main.eventCount++;

		SessionAssistant.main.ShowEmotional("Rolling Sphere");
		
		GetComponent<Animation>().Play();
		AudioAssistant.Shot("RollingSphere");
		
		// The origin is kept in fields so `CheckTarget` can compare cells against it.
		sx = chip.parentSlot.slot.x;
		sy = chip.parentSlot.slot.y;

		yield return new WaitForSeconds(0.3f);

		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Crystal))
		{
			GameObject fly = ContainAssistant.main.GetItem("item");
			fly.transform.position = transform.position;
			int direction = chip.parentSlot.slot.x > 4 ? -1 : 1;
			FieldAssistant.main.KillAnItem(ItemType.Crystal, fly, direction);
		}

		FieldAssistant.main.EnemyCrush(sx, sy, true);
		FieldAssistant.main.BlockCrush(sx, sy, true);
		FieldAssistant.main.IceCrush(sx , sy);
		FieldAssistant.main.WebCrush(sx, sy);

		firstPos = chip.transform.position;

		// The core starts 10 units above the chip and tweens to 10 below over 10 s, while the
		// loop's nine 0.2 s steps take 1.8 s.
		core.transform.position = firstPos + new Vector3(0, 10, 0);
		iTween.MoveTo(core, iTween.Hash("position" , new Vector3(0, -10, 0) + firstPos, "time", 10));
		// Rows 8 down to 0 are crushed in columns sx-1, sx and sx+1.
		for(int i = 8; i >=0; i--)
		{
			Crush(sx - 1, i);
			Crush(sx, i);
			Crush(sx + 1, i);
			yield return new WaitForSeconds(0.2f);
		}

		core.transform.position = new Vector3(-10, 0, 0) + firstPos;
		iTween.MoveTo(core, iTween.Hash("position" , new Vector3(10, 0, 0) + firstPos, "time", 10));
		// Columns 0 to 8 are crushed in rows sy-1, sy and sy+1; when sy is 8, row 9 is skipped
		// inside `Crush`.
		for(int i = 0; i < 9; i++)
		{
			Crush(i, sy - 1);
			Crush(i, sy + 1);
			Crush(i, sy);
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.2f);
		
		// The counter is lowered before waiting on the animation, so other matching can resume
		// during its tail.
		SessionAssistant.main.matching--;

		while(GetComponent<Animation>().isPlaying)
			yield return 0;

		chip.parentSlot.slot.gravity = true;
		sideSlot.gravity = true;
		
		destroingLock = false;

		FieldAssistant.main.IceCrush(sx , sy);
		FieldAssistant.main.ResetMatching();
		
		DestroyChipFunction();
	}

	/// <summary>
	/// Rows 9 and above are ignored. A ghost takes the hit and ends the call. Otherwise blocks and
	/// webs are crushed, and a chip with id 0 or more also gets enemy and block crushes; a negative
	/// id gets only the enemy crush. Ice is cracked and the chip is then destroyed.
	/// </summary>
	void Crush(int x, int y)
	{
		if(y >= 9)
			return;

		Slot slot = FieldAssistant.main.GetSlot(x, y);
		if(slot)
		{
			if(slot.GetGhost())
			{
				slot.GetGhost().GhostCrush();
				return;
			}
			FieldAssistant.main.BlockCrush(x, y, false);
			FieldAssistant.main.WebCrushOne(x, y);
			if(slot.GetChip())
			{
				if(slot.GetChip().id >= 0)
				{
					FieldAssistant.main.EnemyCrush(x, y, true);
					FieldAssistant.main.BlockCrush(x, y, true);
				}
				else
				{
					FieldAssistant.main.EnemyCrush(x, y, false);
				}
				FieldAssistant.main.IceCrush(x , y);
				slot.GetChip().DestroyChip();
			}
		}
	}

	/// <summary>
	/// Returns true when (x,y) shares a column, row or diagonal with the origin; for example, with
	/// origin (3,5), both (5,7) (x-y=-2) and (1,7) (x+y=8) match.
	/// </summary>
	bool CheckTarget(int x, int y)
	{
		if(x == sx)
			return true;
		if(y == sy)
			return true;
		if(x - y == sx - sy)
			return true;
		if(x + y == sx + sy)
			return true;
		return false;
	}
}
