/*
 * A spider enemy moves on every third Active call to a random neighbouring slot. It uses the same
 * side weighting and rejection rules as the penguin. It then eats that slot's chip and writes 1 at
 * the new grid cell and 0 at the old one. The matching flag is held during the move and cleared on
 * each exit after it is set.
 */
using System.Collections;
using UnityEngine;

public class Spider : MovementEnemy
{
    private int ijump;

    public override void Awake()
    {
        base.Awake();
        chip.enemy = 1;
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
        // ijump counts calls. The first two calls exit at once; the third resets it and moves.
        ijump++;
        Debug.Log("Jump");
        int r = Random.Range(0, 4);
        if(ijump < 3)
        {
            yield break;
        }
        ijump = 0;

        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;
        if (!slot)
        {
            matching = false;
            yield break;
        }

        int rnd = 1;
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
            else if (slot[side].GetChip() == null || slot[side].GetIce() || slot[side].GetBlockByItem() || !slot[side].gravity || slot[side].GetGhost())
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
        // After the search, a target holding a negative-id chip is refused.
        if (!slot[side].gravity || slot[side].GetChip().id < 0 || slot[side].y >= 9)
        {
            matching = false;
            yield break;
        }
        // Instead of swapping chips as the penguin does, this hands the spider's chip to EatChip
        // on the target slot.
        slot[side].EatChip(chip);
        FieldAssistant.main.field.enemy[slot[side].x, slot[side].y] = 1;
        FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;
        yield return new WaitForSeconds(0.1f);
        matching = false;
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
