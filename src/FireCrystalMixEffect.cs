/*
 * Runs the fire-and-crystal combo as a coroutine started from Start. It waits for its chip's slot
 * and for the session to allow matching, then crushes the origin cell. Next it sends Crush along
 * eight rays of up to eight cells: the row, the column and both diagonals. Once the particles play
 * and the Animation component stops, it restores gravity, lowers matching and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class FireCrystalMixEffect : BombMixEffect
{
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
        chip.parentSlot.slot.SetScore(ScoreConstant.FireCrystalMixScore, 1);

        if (FieldAssistant.main.levelInfo.CheckChipById(ItemType.Fire))
        {
            GameObject item = ContainAssistant.main.GetItem("item");
            item.transform.position = transform.position;
            int xSigned = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Fire, item, xSigned);
        }
        // The Fire goal item is sent before this wait, the Crystal one only after matching is
        // raised.
        while (!SessionAssistant.main.CanIMatch())
            yield return 0;
        SessionAssistant.main.matching++;
        AudioAssistant.Shot("FireCrystalCombo");
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        yield return new WaitForSeconds(0.1f);


        if (FieldAssistant.main.levelInfo.CheckChipById(ItemType.Crystal))
        {
            GameObject item = ContainAssistant.main.GetItem("item");
            item.transform.position = transform.position;
            int xSigned = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Crystal, item, xSigned);
        }


        SessionAssistant.main.eventCount++;
        SessionAssistant.main.ShowEmotional("Flaming Sphere");
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.WebCrushOne(sx, sy);
        // For origin (3,4) and i = 2 the hits are (5,6), (5,4), (5,2), (3,6), (3,2), (1,6), (1,4)
        // and (1,2).
        for (int i = 1; i < 9; i++)
        {
            Crush(sx + i, sy + i);
            Crush(sx + i, sy);
            Crush(sx + i, sy - i);
            Crush(sx, sy + i);
            Crush(sx, sy - i);
            Crush(sx - i, sy + i);
            Crush(sx - i, sy);
            Crush(sx - i, sy - i);
        }
        GetComponent<ParticleControl>().play();
        yield return new WaitForSeconds(1f);
        // After a fixed second, keeps waiting while the Animation plays; the object needs both an
        // Animation and a ParticleControl component.
        while (GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }
        chip.parentSlot.slot.gravity = true;
        sideSlot.gravity = true;
        destroingLock = false;
        SessionAssistant.main.matching--;
        FieldAssistant.main.ResetMatching();
        DestroyChipFunction();
        yield break;
    }

    /// <summary>
    /// Clears one cell: a ghost takes the whole hit, otherwise block, web, ice, enemy and chip are
    /// crushed in turn.
    /// </summary>
    void Crush(int x, int y)
    {
        // Rows 9 and up are left untouched, so upward rays have no effect past row 8.
        if (y >= 9)
            return;
        Slot s = FieldAssistant.main.GetSlot(x, y);
        // Skips coordinates for which GetSlot returns no slot, which covers ray cells beyond the
        // board's edge.
        if (s)
        {
            if (s.GetGhost())
            {
                s.GetGhost().GhostCrush();
                return;
            }
            FieldAssistant.main.BlockCrush(x, y, false);
            FieldAssistant.main.WebCrushOne(x, y);
            if (s.GetChip())
            {
                FieldAssistant.main.IceCrush(x, y);
                // Chips with a negative id get only EnemyCrush with false; non-negative ids get
                // EnemyCrush and BlockCrush with true.
                if (s.GetChip().id >= 0)
                {
                    FieldAssistant.main.EnemyCrush(x, y, true);
                    FieldAssistant.main.BlockCrush(x, y, true);
                }
                else
                    FieldAssistant.main.EnemyCrush(x, y, false);
                s.GetChip().DestroyChip();
            }
        }
    }
}
