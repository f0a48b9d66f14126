/*
 * A narrow enemy acts on every second Active call and jumps to a random board slot rather than to
 * a neighbour. It draws up to ten random cells until one holds a chip and has no ice, item block
 * or ghost and does have gravity. It lays its chip there, then writes 6 at the new grid cell and
 * 5, the value Egg gives chip.enemy, at the old one.
 */
using System.Collections;
using UnityEngine;

public class Narrow : MovementEnemy
{
    private int ijump;

    public override void Awake()
    {
        base.Awake();
        chip.enemy = 6;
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
        // ijump counts calls. The first call exits at once; the second resets it and moves.
        ijump++;
        Debug.Log("Jump");
        if(ijump < 2)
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
        int number = Random.Range(0, 81);

        // A number from 0 to 80 maps onto a 9 by 9 grid: 40 gives (4, 4) and 80 gives (8, 8).
        int sx = number / 9;
        int sy = number % 9;

        Slot movedSlot = FieldAssistant.main.GetSlot(sx, sy);

        int count = 0;
        while (count < 10)
        {
            if (!movedSlot)
            {
                number = Random.Range(0, 81);
                sx = number / 9;
                sy = number % 9;

                movedSlot = FieldAssistant.main.GetSlot(sx, sy);
            }
            else if (movedSlot.GetChip() == null || movedSlot.GetIce() || movedSlot.GetBlockByItem() || !movedSlot.gravity || movedSlot.GetGhost())
            {
                number = Random.Range(0, 81);
                sx = number / 9;
                sy = number % 9;

                movedSlot = FieldAssistant.main.GetSlot(sx, sy);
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
        // After the search, a target holding a negative-id chip or lying at row 9 or beyond is
        // refused.
        if (!movedSlot.gravity || movedSlot.GetChip().id < 0 || movedSlot.y >= 9)
        {
            matching = false;
            yield break;
        }
        movedSlot.LayChip(chip);
        FieldAssistant.main.field.enemy[movedSlot.x, movedSlot.y] = 6;
        FieldAssistant.main.field.enemy[slot.x, slot.y] = 5;

        yield return new WaitForSeconds(0.1f);
        matching = false;
    }
}
