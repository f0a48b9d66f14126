/*
 * A penguin enemy hops to one random neighbouring slot on each Active call, swapping chips with
 * it. It writes 3 at the new grid cell and 0 at the old one. Sides are tried in NextIndex order up
 * to ten times. A side is skipped if it is missing, at row 9 or beyond, empty, iced, ghosted,
 * item-blocked, without gravity, or more than one row away. After a hop there is a one-in-three
 * chance that the chip left behind is frozen.
 */
using System.Collections;
using UnityEngine;

public class Penguine : MovementEnemy
{
    public override void Awake()
    {
        base.Awake();
        chip.enemy = 3;
    }

    void Update()
    {
    }

    public override void Active()
    {
        StartCoroutine(Jump());
    }

    IEnumerator Jump()
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;
        if (!slot)
        {
            matching = false;
            yield break;
        }

        int rnd = 1;
        // Weighting: 76 to 99 gives side 1, 51 to 75 gives side 3, 26 to 50 gives side 4, and 0 to
        // 25 gives side 2.
        int number = Random.Range(0, 100);
        if (number > 75)
        {
            rnd = 1;
        }
        else if (number > 50)
        {
            rnd = 3;
        }
        else if (number > 25)
        {
            rnd = 4;
        }
        else
        {
            rnd = 2;
        }

        Side side = (Side)rnd;

        int count = 0;
        while (count < 10)
        {
            if (!slot[side] || slot[side].y >= 9)
            {
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else if (slot[side].GetChip() == null || slot[side].GetIce() || slot[side].GetGhost() || slot[side].GetBlockByItem() || !slot[side].gravity)
            {
                Debug.Log(Mathf.Abs(slot[side].y - slot.y) + ":Jump far");
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else if (Mathf.Abs(slot[side].y - slot.y) > 1)
            {
                Debug.Log(Mathf.Abs(slot[side].y - slot.y) + ":Jump far");
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else
            {
                break;
            }
            count++;
        }
        if (count >= 10)
        {
            matching = false;
            yield break;
        }
        // A target whose chip has a negative id is refused even after the search accepted it.
        if (!slot[side].gravity || slot[side].GetChip().id < 0 || slot[side].y >= 9)
        {
            matching = false;
            yield break;
        }
        var sideChip = slot[side].GetChip();
        slot[side].SetChip(chip);
        slot.SetChip(sideChip);
        FieldAssistant.main.field.enemy[slot[side].x, slot[side].y] = 3;
        FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;

        yield return new WaitForSeconds(0.1f);
        matching = false;

        yield return new WaitForSeconds(0.3f);
        // r is 0, 1 or 2, and only 1 freezes, a one-in-three chance. The old slot now holds
        // sideChip, the chip swapped out.
        int r = Random.Range(0, 3);
        Debug.Log("r: " + r);
        if (r == 1 && sideChip)
        {
            slot.FreezeChip();
        }
    }

    private int NextIndex(int rnd)
    {
        if (rnd >= 4)
        {
            return 1;
        }
        else
        {
            return rnd + 1;
        }

    }
}
