/*
 * A frog enemy picks one move per Active call and runs it as a coroutine: eat an adjacent booster,
 * step toward the nearest power-up, or hop to a random neighbour. Jumps swap the frog's chip with
 * the target slot's chip. They also rewrite the field's enemy grid, putting 2 (the value set in
 * Awake) at the new cell and 0 at the old one. The inherited matching flag is true while a move
 * runs, and JumpNormal and MoveRandom clear it on each early exit.
 */
using System.Collections;
using UnityEngine;

public class Frog : MovementEnemy
{
    public override void Awake()
    {
        base.Awake();
        chip.enemy = 2;
    }

    public void Eat()
    {

    }

    public override void Active()
    {
        if (!chip.parentSlot)
            return;

        Slot slot = chip.parentSlot.slot;

        Side side = Side.Null;
        // GetBoosterNear reports through side which neighbour holds the booster. Only chips with a
        // non-negative id are eaten.
        Chip eatChip = slot.GetBoosterNear(out side);

        if (eatChip && eatChip.id >= 0)
        {
            StartCoroutine(EatBooster(eatChip, side));
        }
        else
        {
            // With no booster to eat, the side toward the nearest power-up drives a single-step
            // jump. Without any power-up the frog wanders.
            Chip nearPowerup = SessionAssistant.main.FindNearestPowerup(chip.parentSlot.slot, out side);
            if (nearPowerup)
            {
                StartCoroutine(JumpNormal(side, nearPowerup));
            }
            else {
                StartCoroutine(MoveRandom());
            }
        }
    }

    IEnumerator EatBooster(Chip nearChip, Side side)
    {
        // Marking eated before the first wait means a later caller that reaches this chip during
        // the delay takes the else branch and does nothing.
        if (!nearChip.eated)
        {
            nearChip.eated = true;
            yield return new WaitForSeconds(0.3f);
            matching = true;
            Debug.LogWarning("Eat: " + side.ToString());
            // Left-facing cases pass -1 and right-facing cases pass 1 with the same clip, so one
            // clip serves both directions. Side.Null matches no case and plays nothing.
            switch (side)
            {
                case Side.Bottom:
                    PlayAnimation("eat_bottom", 1, 1);
                    break;
                case Side.Top:
                    PlayAnimation("eat_top", 1, 1);
                    break;
                case Side.Left:
                    PlayAnimation("eat_side", -1, 1);
                    break;
                case Side.Right:
                    PlayAnimation("eat_side", 1, 1);
                    break;
                case Side.TopLeft:
                    PlayAnimation("eat_topside", -1, 1);
                    break;
                case Side.TopRight:
                    PlayAnimation("eat_topside", 1, 1);
                    break;
                case Side.BottomLeft:
                    PlayAnimation("eat_bottomside", -1, 1);
                    break;
                case Side.BottomRight:
                    PlayAnimation("eat_bottomside", 1, 1);
                    break;

            }
            // The whole eat takes 1.3 seconds: 0.3 before the animation, 0.5 before the chip is
            // eaten and age shown, and 0.5 before returning to idle.
            yield return new WaitForSeconds(0.5f);
            nearChip.EatChip();
            AnimationAssistant.main.swaping = false;
            age++;
            GetComponentInChildren<TMPro.TextMeshPro>().text = age.ToString();

            yield return new WaitForSeconds(0.5f);
            PlayIdleAnimation();
            matching = false;
        }
        else
        {
            yield break;
        }
    }
    /// <summary>
    /// Swaps only if the neighbour on side exists, has gravity, holds a chip, is free of ice and
    /// ghost, and lies below row 9. Any failed check ends the move with matching cleared.
    /// </summary>
    IEnumerator JumpNormal(Side side, Chip powerup)
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;
        if (!slot)
        {
            matching = false;
            yield break;
        }
        if (side == Side.Null)
        {
            matching = false;
            yield break;
        }
        if (!slot[side])
        {
            matching = false;
            yield break;
        }
        if (!slot[side].gravity)
        {
            matching = false;
            yield break;
        }
        if (slot[side].GetIce())
        {
            matching = false;
            yield break;
        }
        if (slot[side].GetGhost())
        {
            matching = false;
            yield break;
        }
        if (!slot[side].GetChip())
        {
            matching = false;
            yield break;
        }
        if (slot[side].y >= 9)
        {
            matching = false;
            yield break;
        }
        var sideChip = slot[side].GetChip();
        slot[side].SetChip(chip);
        slot.SetChip(sideChip);
        FieldAssistant.main.field.enemy[slot[side].x, slot[side].y] = 2;
        FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;

        Debug.Log("Jump normal");
        yield return new WaitForSeconds(0.1f);
        matching = false;
    }

    IEnumerator JumpDijkstra(Chip powerup)
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;

        // Slots are packed as x * 9 + y, so slot (2, 5) becomes 23, and a returned step of 23
        // unpacks back to (2, 5). A step of -1 means no step was found.
        var destination = powerup.parentSlot.slot.x * 9 + powerup.parentSlot.slot.y;
        var source = slot.x * 9 + slot.y;

        int step = FieldAssistant.main.DijkstraNew(source, destination);

        Debug.Log("Step: " + step);
        if (step == -1)
        {
            matching = false;
            yield break;
        }

        int stepX = step / 9;
        int stepY = step % 9;

        var stepSlot = FieldAssistant.main.GetSlot(stepX, stepY);
        var stepChip = stepSlot.GetChip();

        stepSlot.SetChip(chip);
        slot.SetChip(stepChip);
        yield return new WaitForSeconds(0.1f);
        matching = false;
        Debug.Log("Jump dijkstra");
    }
    IEnumerator MoveRandom()
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;
        if (!slot)
        {
            matching = false;
            yield break;
        }

        // number spans 0 to 99. Values 76 to 99 (24 values) give side 1, 51 to 75 give 3, 26 to 50
        // give 4, and 0 to 25 (26 values) give 2.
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

        // Each rejected side advances to the next through NextIndex, and count grows only on
        // rejection, so reaching 10 means ten rejections in a row. The loop never yields, so it
        // cycles through the same four sides.
        int count = 0;
        while (count < 10)
        {
            if (!slot[side])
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
            else if (slot[side].y >= 9)
            {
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
        if (!slot[side].GetChip() || !slot[side].gravity || slot[side].GetGhost() || slot[side].y > 9)
        {
            matching = false;
            yield break;
        }
        // A neighbour whose chip has a negative id is never swapped into; the frog stays where it
        // is.
        if (slot[side].GetChip().id < 0)
        {
            matching = false;
            yield break;
        }
        {
            var sideChip = slot[side].GetChip();
            slot[side].SetChip(chip);
            slot.SetChip(sideChip);
            FieldAssistant.main.field.enemy[slot[side].x, slot[side].y] = 2;
            FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;
        }

        yield return new WaitForSeconds(0.1f);
        matching = false;
    }
    /// <summary>
    /// Cycles side indices 1, 2, 3, 4, then back to 1.
    /// </summary>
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
