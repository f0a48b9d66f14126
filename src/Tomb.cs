using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static enemy tile that spawns ghosts. Active starts GenerateGhost only while the static
/// Ghost.Active flag is false, and sets the flag. GenerateGhost picks a weighted random starting
/// side, then cycles through the sides for up to 10 tries to find a free neighbour at most one row
/// away. It then plays the damage animation and flies a new ghost into that slot. Failure sets
/// matching to false.
/// </summary>
public class Tomb : StaticEnemy {

	public Tomb () {
	
	}

    public override void Awake()
    {
        base.Awake();
        chip.enemy = 4;
    }

	void Update () {
	}
    public void Initialize()
    {
        slot.gravity = false;
    }
    public override void Active()
    {
        if (!Ghost.Active)
            StartCoroutine("GenerateGhost");
        // Ghost.Active is static, so while it is true no tomb starts a new generation.
        Ghost.Active = true;
    }
    IEnumerator GenerateGhost()
    {
        int rnd = 1;
        
        // Range(0, 100) on ints yields 0 to 99. Each branch gets 12 to 14 values: 88–99 give side
        // 1, 76–87 side 5, 64–75 side 6, 51–63 side 4, 39–50 side 3, 26–38 side 2, 14–25 side 7
        // and 0–13 side 8.
        int number = UnityEngine.Random.Range(0, 100);

        if (number > 87)
            rnd = 1;
        else if (number > 75)
            rnd = 5;
        else if (number > 63)
            rnd = 6;
        else if (number > 50)
            rnd = 4;
        else if (number > 38)
            rnd = 3;
        else if (number > 25)
            rnd = 2;
        else if (number > 13)
            rnd = 7;
        else
            rnd = 8;
        Side side = (Side)rnd;

        int count = 0;
        // A side is accepted when its slot exists, its y is below 9, it holds no ghost, block or
        // enemy, and it lies within one row. A break leaves count below 10.
        while (count < 10)
        {
            if (slot[side] && slot[side].y < 9)
            {
                if (slot[side].GetGhost() || slot[side].GetBlock() || FieldAssistant.main.field.GetEnemy(slot[side].x, slot[side].y) > 0)
                {
                    rnd = NextIndex(rnd);
                    side = (Side)rnd;
                }
                else if (Mathf.Abs(slot[side].y - slot.y) > 1)
                {
                    rnd = NextIndex(rnd);
                    side = (Side)rnd;
                }
                else
                    break;
            }
            else
            {
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            count++;
        }


        // A count of 10 means every try was rejected.
        if (count >= 10)
        {
            matching = false;
            yield break;
        }

        // Checks the chosen slot again before spawning, and also rejects a chip of type "Enemy".
        if (slot[side].GetGhost() || slot[side].GetBlock() || slot[side].y >= 9)
        {
            matching = false;
            yield break;
        }
        if (slot[side].GetChip() && slot[side].GetChip().chipType == "Enemy")
        {
            matching = false;
            yield break;
        }
        AudioAssistant.Shot("GhostCreation");
        GetComponent<Animation>().Play("TombDamaged");
        Ghost ghost = FieldAssistant.main.GetNewGhost(slot[side].x, slot[side].y, transform.position);
        slot[side].SetGhost(ghost);
        ghost.slot = slot[side];
        ghost.transform.parent = slot[side].transform;
        ghost.Fly(slot[side].transform.position);

        yield return null;
    }

    /// <summary>
    /// Cycles through 1 to 7. Example: 3 gives 4, while 7 and 8 both give 1, so side 8 is tried
    /// only as the first pick.
    /// </summary>
    private int NextIndex(int rnd)
    {
        return rnd >= 7 ? 1 : rnd + 1;
    }
}
