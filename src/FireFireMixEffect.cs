/*
 * Runs the double-fire combo as a coroutine started from Start. It waits for its chip's slot and
 * for the session to allow matching, then raises matching and sends the Fire goal item. It crushes
 * the origin cell and calls Crush along the four straight rays of a cross up to eleven cells long.
 * Once the particles play and the Animation component stops, it lowers matching and destroys
 * itself.
 */
using System.Collections;
using UnityEngine;

public class FireFireMixEffect : BombMixEffect
{
    /// <summary>
    /// Origin cell, kept in fields so CheckTarget can measure distance from it.
    /// </summary>
    int sx, sy;
    private void Start()
    {
        StartCoroutine(MixEffect());
    }

    System.Collections.IEnumerator MixEffect()
    {
        yield return 0;
        Chip chip = GetChip();

        while (chip.parentSlot == null)
            yield return 0;
        transform.position = chip.parentSlot.transform.position;
        chip.parentSlot.slot.SetScore(ScoreConstant.FireFireMixScore, 1);
        while (!SessionAssistant.main.CanIMatch())
            yield return 0;
        SessionAssistant.main.matching++;
        AudioAssistant.Shot("FlamingCross");
        sx = chip.parentSlot.slot.x; sy = chip.parentSlot.slot.y;
        if (FieldAssistant.main.levelInfo.CheckChipById(ItemType.Fire))
        {
            GameObject item = ContainAssistant.main.GetItem("item");
            item.transform.position = transform.position;
            int xSigned = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Fire, item, xSigned);
        }
        yield return new WaitForSeconds(0.1f);
        SessionAssistant.main.ShowEmotional("Flaming Cross");
        SessionAssistant.main.eventCount++;
        if (FieldAssistant.main.levelInfo.CheckChipById(ItemType.Fire))
        {
            GameObject item = ContainAssistant.main.GetItem("item");
            item.transform.position = transform.position;
            int xSigned = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Fire, item, xSigned);
        }
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.IceCrush(sx, sy);
        FieldAssistant.main.WebCrushOne(sx, sy);

        // From origin (2,3) the row is hit from x = -9 to 13 and the column from y = -8 to 8,
        // since Crush drops rows 9 and above.
        for (int i = 1; i < 12; i++)
        {
            Crush(sx + i, sy);
            Crush(sx, sy + i);
            Crush(sx, sy - i);
            Crush(sx - i, sy);
        }
        GetComponent<ParticleControl>().play();
        yield return new WaitForSeconds(1f);

        // Gravity is restored before the wait for the animation, while matching stays raised until
        // that wait ends.
        sideSlot.gravity = true;
        chip.parentSlot.slot.gravity = true;

        while (GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }
        SessionAssistant.main.matching--;
        destroingLock = false;
        FieldAssistant.main.ResetMatching();
        DestroyChipFunction();
        yield break;
    }

    void Crush(int x, int y)
    {
        if (y >= 9)
            return;
        Slot s = FieldAssistant.main.GetSlot(x, y);
        if (s)
        {
            if (s.GetGhost())
            {
                s.GetGhost().GhostCrush();
                return;
            }
            // Every non-ghost slot in reach gets EnemyCrush and BlockCrush with false even when
            // empty; a chip with a non-negative id then gets both again with true.
            FieldAssistant.main.EnemyCrush(x, y, false);
            FieldAssistant.main.BlockCrush(x, y, false);
            FieldAssistant.main.WebCrushOne(x, y);
            if (s.GetChip())
            {
                if (s.GetChip().id >= 0)
                {
                    FieldAssistant.main.EnemyCrush(x, y, true);
                    FieldAssistant.main.BlockCrush(x, y, true);
                }
                else
                    FieldAssistant.main.EnemyCrush(x, y, false);
                // Ice is cracked after the enemy and block calls and just before the chip is
                // destroyed.
                FieldAssistant.main.IceCrush(x, y);
                s.GetChip().DestroyChip();
            }
        }
    }

    bool CheckTarget(int x, int y)
    {
        // Euclidean radius 3 around the origin: from (4,4), the cells (6,6) at about 2.83 and
        // (7,4) at 3 pass, while (7,5) at about 3.16 fails.
        return Vector2.Distance(new Vector2(x, y), new Vector2(sx, sy)) <= 3;
    }
}
