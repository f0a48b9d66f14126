/*
 * Runs the fire-and-book combo as a coroutine started from Start. It waits for its chip to sit in
 * a slot and for the session to allow it. It then turns chips of this effect's id that are not
 * iced or ghosted, and lie below row 9, into the targetBomb powerup. After a 1.5 second pause it
 * destroys those powerups, cracks the iced chips of the same id one by one, crushes the origin
 * cell and destroys itself. SessionAssistant.main.matching is raised early and lowered near the
 * end, so the two must stay paired.
 */
using System.Linq;
using UnityEngine;

public class FireBookMixEffect : BombMixEffect
{
    public Powerup targetBomb;
    private void Start()
    {
        StartCoroutine(MixEffect());
    }

    System.Collections.IEnumerator MixEffect()
    {
        yield return 0;
        Chip chip = GetChip();

        // Polls each frame until the chip is placed; every later step reads x, y and gravity
        // through chip.parentSlot.
        while (chip.parentSlot == null)
            yield return 0;
        transform.position = chip.parentSlot.transform.position;
        chip.parentSlot.slot.SetScore(ScoreConstant.FireBookMixScore, 1);
        while (!SessionAssistant.main.CanIWait())
            yield return 0;
        // Lowered only after all ice is cracked; any early exit added in between must lower it
        // too.
        SessionAssistant.main.matching++;
        SessionAssistant.main.ShowEmotional("Fire Storm");



        if (FieldAssistant.main.levelInfo.CheckChipById(ItemType.Book))
        {
            GameObject item = ContainAssistant.main.GetItem("item");
            item.transform.position = transform.position;
            // Side sign for KillAnItem: columns above 4 give -1 and columns 0 to 4 give 1, so x =
            // 6 gives -1.
            int xSigned = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Book, item, xSigned);
        }
        AudioAssistant.Shot("BookBombCrush");
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        // Iced chips are kept apart from the rest: they are never turned into powerups and only
        // have their ice cracked later.
        Chip[] allChips = FindObjectsOfType<Chip>().Where(c => c.id == id && c.parentSlot && !c.parentSlot.slot.GetIce() && !c.parentSlot.slot.GetGhost() && c.parentSlot.slot.y < 9).ToArray();
        Chip[] allIceChips = FindObjectsOfType<Chip>().Where(c => c.id == id && c.parentSlot && c.parentSlot.slot.GetIce() && !c.parentSlot.slot.GetGhost()).ToArray();

        var target = new System.Collections.Generic.List<Chip>(allChips);
        ControlBoltLightning.main.ControlLightningBook(allChips, allIceChips);
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].parentSlot == null)
                continue;
            if (target[i].parentSlot.slot.GetGhost())
                continue;
            int x = target[i].parentSlot.slot.x, y = target[i].parentSlot.slot.y;
            // Overwrites the list entry with the returned powerup, so the destroy loop after the
            // wait acts on the powerups, not the old chips.
            target[i] = FieldAssistant.main.AddPowerup(x, y, targetBomb);
        }
        yield return new WaitForSeconds(1.5f);

        if (FieldAssistant.main.levelInfo.CheckChipById((ItemType)id))
        {
            GameObject item = ContainAssistant.main.GetItem("item");
            item.transform.position = transform.position;
            int xSigned = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem((ItemType)id, item, xSigned);
        }

        SessionAssistant.main.eventCount++;
        chip.parentSlot.slot.gravity = true;
        sideSlot.gravity = true;
        // The truth test skips entries that are null or already destroyed.
        for (int i = 0; i < target.Count; i++)
            if (target[i]) target[i].DestroyChip();
        for (int i = 0; i < allIceChips.Length; i++)
        {
            allIceChips[i].CrushIce();
            // Each iced chip adds 0.1 s, so five iced chips delay the cleanup by half a second.
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        SessionAssistant.main.matching--;
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, false);
        FieldAssistant.main.WebCrushOne(sx, sy);
        destroingLock = false;
        FieldAssistant.main.IceCrush(sx, sy);
        ControlBoltLightning.main.DeActiveLightningBook();
        FieldAssistant.main.ResetMatching();
        DestroyChipFunction();
        yield break;
    }
}
