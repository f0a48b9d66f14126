/*
 * A magic book chip. When destroyed, it crushes its own cell and picks a chip id:
 * DestroyChipFunction picks it at random and DestroyBookType is given it. It then strikes every
 * on-board chip of that id with lightning. After 1.5 seconds it crushes the obstacles in those
 * cells, destroys those chips, waits for its Animation to stop and destroys itself. Throughout,
 * the matching property keeps SessionAssistant.main.matching raised by one, and OnDestroy releases
 * it. EatChipFunction and MixChipFunction only hold that count briefly, then detach and remove the
 * book.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BookBomb : MonoBehaviour {
    Chip chip;
    private int birth;
    public Color color;
    bool mMatching;

    /// <summary>
    /// The shared counter only changes on a real transition. Setting true twice adds 1 just once,
    /// and the false in OnDestroy after an earlier false leaves the counter unchanged, so the
    /// counts stay balanced.
    /// </summary>
    bool matching {
        set {
            if(value == mMatching) {
                return;
            }
            mMatching = value;
            if(mMatching) {
                SessionAssistant.main.matching ++;
            } else {
                SessionAssistant.main.matching --;
            }
        } get {
            return mMatching;
        }
    }
    void OnDestroy() {
        matching = false;
    }
    void Awake() {
        chip = GetComponent<Chip>();
        chip.chipType = "BookBomb";
        chip.itemType = ItemType.Book;

        birth = SessionAssistant.main.eventCount;
        FieldAchievement.main.UpdateCreatedBook();
    }
    void Start() {
        // The creation sound is skipped in three cases: before play starts (timer not begun and
        // score still 0), when no move has been used yet, and during the first second after the
        // level loads.
        if(!SessionAssistant.main.beginTimer && SessionAssistant.main.score == 0)
                return;
        if(SessionAssistant.main.movesCount == DataAssistant.main.levelProfile.moveCount)
            return;
        if(Time.timeSinceLevelLoad >1f) {
            AudioAssistant.Shot("MagicBookCreation");
        }
    }

	
    IEnumerator EatChipFunction() {
        Debug.Log("Receiver eatChip");
        matching = true;
        yield return new WaitForSeconds(0.1f);
        matching = false;
        chip.ParentRemove();
        while(GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        Destroy(this.gameObject);
    }
     /// <summary>
     /// Works like EatChipFunction but holds the matching count for 5 seconds instead of 0.1.
     /// </summary>
     IEnumerator MixChipFunction() {
        Debug.Log("Receiver eatChip");
        matching = true;
        yield return new WaitForSeconds(5f);
        matching = false;
        chip.ParentRemove();
        while(GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        Destroy(this.gameObject);
    }
    
    IEnumerator DestroyChipFunction() {
        matching = true;
        Debug.Log("Delete Book bomb-2");
        chip.PlayAnimation("bookopen", false);
        AudioAssistant.Shot("Thunders");
        chip.parentSlot.slot.SetScore(ScoreConstant.BookDeadScore, 1);
        if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Book)) {
            GameObject mItem = ContainAssistant.main.GetItem("item");
            mItem.transform.position = transform.position;
            // The collected item flies left from columns above 4 and right otherwise. For example,
            // x=6 gives -1 and x=3 gives 1.
            int iDirection = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Book, mItem, iDirection);
        }
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        FieldAssistant.main.GhostCrush(sx, sy);
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);

        FieldAssistant.main.WebCrush(sx, sy);
        FieldAssistant.main.IceCrush(sx, sy);
        // The upper bound is exclusive, so with chipCount 5 the target id is one of 0..4.
        int id = Random.Range(0,FieldAssistant.main.field.chipCount);
        chip.ParentRemove();
        // Only chips that still sit in a slot are kept, so chips already detached from the board
        // are not struck.
        List<Chip> chips = FindObjectsOfType<Chip>().Where((Chip c)=>{
            return c.id == id && c.parentSlot;
        }).ToList();
        // Cells in rows at or beyond FieldAssistant.height and ghost-covered cells are left out of
        // the strike.
        List<Chip> allChips = chips.Where(c => c.parentSlot.slot.y < FieldAssistant.height && !c.parentSlot.slot.GetGhost()).ToList();
        ControlBoltLightning.main.ControlLightningBook(allChips);
        yield return new WaitForSeconds(1.5f);

        // The slot and ghost are checked again because a chip can lose its slot, or its cell can
        // gain a ghost, during the 1.5-second wait.
        for (int i =0 ; i < allChips.Count;i++) {
            Slot s;
            if(allChips[i].parentSlot) {
                s = allChips[i].parentSlot.slot;
            }
            else {
                s = null;
                continue;
            }
            int x = s.x;
            int y = s.y;
           if (s.GetGhost()){
               continue;
           }
            FieldAssistant.main.BlockCrush(x,y,true);
            FieldAssistant.main.WebCrush(x,y);
            FieldAssistant.main.IceCrush(x,y);
            FieldAssistant.main.EnemyCrush(x,y,true);
            s.GetChip().DestroyChip();
        }
        
        // The lightning stays visible for one more second here, against 0.1 seconds in
        // DestroyBookType.
        yield return new WaitForSeconds(1f);
        ControlBoltLightning.main.DeActiveLightningBook();
        matching = false;
        // Polls each frame so the bookopen animation finishes before the object is destroyed.
        while(GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Same sequence as DestroyChipFunction, but the id comes from the caller. The score amount is
    /// capped at 2, and eventCount is advanced once the lightning wait ends.
    /// </summary>
    IEnumerator DestroyBookType(int id) {
        Debug.Log("Delete Book bomb-3");
        matching = true;
        chip.PlayAnimation("bookopen", false);
        AudioAssistant.Shot("Thunders");
        // Caps the multiplier: an amountScore of 5 gives 2, and 1 gives 1.
        int amount = Mathf.Min(SessionAssistant.main.amountScore, 2);
        chip.parentSlot.slot.SetScore(ScoreConstant.BookDeadScore, amount);
        if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Book)) {
            GameObject mItem = ContainAssistant.main.GetItem("item");
            mItem.transform.position = transform.position;
            int iDirection = chip.parentSlot.slot.x > 4 ? -1 : 1;
            FieldAssistant.main.KillAnItem(ItemType.Book, mItem, iDirection);
        }
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        FieldAssistant.main.EnemyCrush(sx,sy,true);
        FieldAssistant.main.BlockCrush(sx,sy,true);
        FieldAssistant.main.IceCrush(sx,sy);
        FieldAssistant.main.WebCrush(sx,sy);
        FieldAssistant.main.GhostCrush(sx, sy);

        chip.ParentRemove();
        List<Chip> chips = GameObject.FindObjectsOfType<Chip>().Where((Chip c)=>{
            return c.id == id && c.parentSlot;
        }).ToList();
        List<Chip> allChips = chips.Where(c => c.parentSlot.slot.y < FieldAssistant.height && !c.parentSlot.slot.GetGhost()).ToList();
        ControlBoltLightning.main.ControlLightningBook(allChips);
        yield return new WaitForSeconds(1.5f);
        SessionAssistant.main.eventCount++;
        for (int i =0 ; i < allChips.Count;i++) {
            Slot s;
            if(allChips[i].parentSlot) {
                s = allChips[i].parentSlot.slot;
            }
            else {
                s = null;
                continue;
           }
           if (s.GetGhost()){
               continue;
           }
            int x = s.x;
            int y = s.y;
            FieldAssistant.main.EnemyCrush(x,y,true);
            FieldAssistant.main.BlockCrush(x,y,true);
            FieldAssistant.main.IceCrush(x,y);
            FieldAssistant.main.WebCrush(x,y);
            s.GetChip().DestroyChip();
        }
        
        yield return new WaitForSeconds(0.1f);
        ControlBoltLightning.main.DeActiveLightningBook();
        matching = false;
        while(GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        Destroy(this.gameObject);
    }
}
