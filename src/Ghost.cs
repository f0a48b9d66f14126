/*
 * Ghost and Ice components for board slots. A ghost covers a slot and hides its ice, web and chip.
 * GetNewGhost rolls a weighted random side, walks the neighbours for a free one, and spawns a new
 * ghost that flies there and hides that slot's contents when it lands. GhostCrush clears the
 * field's ghost flag, shows the contents again and destroys the object after its death animation.
 * Ice turns gravity off on its slot; each crush lowers its level and writes it to field.ice, and
 * at zero it scores, restores gravity and leaves the board.
 */
using UnityEngine;
using System.Collections;

public class Ghost : MonoBehaviour 
{
    public Slot         slot;
    /// <summary>
    /// Shared by every ghost. GetNewGhost starts a spread only while this is false, and both
    /// GetNewGhost and GhostCrush set it true.
    /// </summary>
    public static bool  Active = false;
    
    Spine.Unity.SkeletonAnimation skeleton;
    bool        beHided;
    bool        crush;

    void Awake()
    {
        skeleton = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
    }

    void Update()
    {
        // Runs only on every 300th frame while beHided is set, for example frame 600 but not 601.
        // The flag is cleared here, so each landing re-hides once.
        if(beHided && Time.frameCount % 300 == 0)
        {
            beHided     = false;
        
            if(slot.GetIce())
                slot.GetIce().IceHide();
        
            if(slot.GetWeb())
                slot.GetWeb().WebHide();

            if(slot.GetChip())
                slot.GetChip().ChipHide();
        }
    }

    public void Initialize()
    {
        // Integer Random.Range excludes its upper bound, so this picks Idle1 to Idle4. The random
        // delay of up to one second keeps ghosts out of step.
        string indexAnimation = "Idle" + Random.Range(1, 5);
        skeleton.AnimationState.AddAnimation(0, indexAnimation, true, Random.Range(0.0f, 1.0f));
    }

    public void GhostCrush()
    {
        // The Reset coroutine clears crush after 0.1 s, so repeated hits inside that window are
        // ignored.
        if(crush) return;
        crush = true;

        StartCoroutine("Reset");
        int x = slot.x;
        int y = slot.y;

        AudioAssistant.Shot("GhostDamaged");
        skeleton.AnimationState.SetAnimation(0, "Die", false);
        // Ice.Initialize reads this grid flag, so clearing it keeps newly built ice visible.
        FieldAssistant.main.field.ghost[slot.x, slot.y] = false;
        slot.SetGhost(null);
        Ghost.Active = true;

        if(slot.GetChip())
            slot.GetChip().ChipShow();
        if (slot.GetIce())
            slot.GetIce().IceShow();
        if (slot.GetWeb())
            slot.GetWeb().WebShow();
        
        slot.beHided = true;
              
        SlotGravity.Reshading();       
        // Destruction waits 0.7 s so the Die animation can play.
        StartCoroutine("Shading");
    }

    IEnumerator Shading()
    {
        yield return new WaitForSeconds(0.7f);
        Destroy(gameObject);
    }

    public void PlayAnimation(string name)
    {
        skeleton.AnimationState.SetAnimation(0, name, true);
    }

    public void Fly(Vector3 destination)
    {
        // iTween calls complete by name on this object when the move ends.
        iTween.MoveTo(gameObject, iTween.Hash("position", destination, "time", 0.5f, "easetype", "easeInOutSine", "oncomplete", "complete"));
    }
    void complete()
    {
        if (slot.GetIce())
            slot.GetIce().IceHide();
        if (slot.GetWeb())
            slot.GetWeb().WebHide();
        if (slot.GetChip())
            slot.GetChip().ChipHide();
        
        // Arms the periodic re-hide in Update.
        beHided     = true;
        PlayAnimation("Idle" + Random.Range(1, 5));
    }

    public void GetNewGhost()
    {
        if(!Ghost.Active)
            StartCoroutine("GenerateGhost");
        Ghost.Active    = true;
    } // endfunction GetNewGhost()

    IEnumerator GenerateGhost()
    {
        int rnd = 1;
        int number  = Random.Range(0, 100);

        // number is 0 to 99. Sides 1, 5, 3, 7 and 6 get 12 values each, sides 4 and 2 get 13, and
        // side 8 gets 14.
        if(number > 87)         rnd = 1;
        else if(number > 75)    rnd = 5;
        else if(number > 63)    rnd = 6;
        else if(number > 50)    rnd = 4;
        else if(number > 38)    rnd = 3;
        else if(number > 25)    rnd = 2;
        else if(number > 13)    rnd = 7;
        else                    rnd = 8;

        Side side = (Side)rnd;
        int count = 0;

        // Up to ten tries. A side is skipped if it is missing, at row 9 or above, holds a ghost,
        // block or enemy, or lies more than one row away. NextIndex cycles 1 to 7, for example 6
        // to 7 to 1, so side 8 is reached only by the first roll.
        while(count < 10)
        {
            if(!slot[side] || slot[side].y >= 9)
            {
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else if(slot[side].GetGhost() || slot[side].GetBlock() || FieldAssistant.main.field.GetEnemy(slot[side].x, slot[side].y) > 0)
            {
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else if(Mathf.Abs(slot[side].y - slot.y) > 1)
            {
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else break;

            count++;
        }

        if(count >= 10)
        {
            // No usable neighbour was found, so no ghost spawns.
            yield break;
        }
        if(slot[side].GetGhost() || slot[side].GetBlock() || slot[side].y >= 9)
        {
            yield break;
        }

        AudioAssistant.Shot("GhostCreation");        
        // The ghost spawns at this ghost's position. slot is set before Fly so complete hides the
        // target slot's contents.
        Ghost ghost = FieldAssistant.main.GetNewGhost(slot[side].x, slot[side].y, transform.position);
        ghost.PlayAnimation("Fly");
        slot[side].SetGhost(ghost);
        ghost.slot  = slot[side];
        ghost.transform.parent  = slot[side].transform;
        ghost.Fly(slot[side].transform.position);
        yield return null;
    }
    int NextIndex(int rnd)
    {
        if(rnd >= 7) return 1;
        return ++rnd;
    }

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(0.1f);
        crush = false;
    }

} // endclass Ghost

public class Ice : MonoBehaviour 
{
    public Slot         slot;
    public Sprite[]     sprites;
    public int          level = 1;

    SpriteRenderer      sr;
    bool                crush;

    public void Initialize()
    {
        // Gravity stays off in this slot until the ice reaches level zero.
        slot.gravity    = false;
        sr              = GetComponent<SpriteRenderer>();
        sr.sprite       = sprites[level - 1];
        
        // A ghost already covers this cell, so the ice starts invisible.
        if(FieldAssistant.main.field.ghost[slot.x, slot.y])
        {
            IceHide();
        }
    }

    public void IceHide()
    {
        sr.color     = new Color(0, 0, 0, 0);
    }

    public void IceShow()
    {
        sr.color     = new Color(1, 1, 1, 1);
    }

    public void IceCrush()
    {
        if(crush)   return;

        GameObject crushObject = ContainAssistant.main.GetItem("IceCrush");
        crush       = true;
        AudioAssistant.Shot("iceBreaking");
        crushObject.transform.position = transform.position;

        // Level 2 drops to 1, shows sprites[0] and plays the crack animation. Level 1 drops to 0
        // and removes the ice.
        level       = --level;
        FieldAssistant.main.field.ice[slot.x, slot.y]   = level;
        sr          = GetComponent<SpriteRenderer>();
        
        if(level <= 0)
        {

            Vector3 goldVector = slot.transform.position + new Vector3(+0.3f, 0, 0);
            
            slot.ChargeScore(ScoreConstant.IceScore, 1);
            slot.gravity     = true;
                        
            // When ice is the level target, the sprite is raised to the UI layer and passed to
            // PresentDetailMatch instead of being destroyed.
            if (DataAssistant.main.levelProfile.target == FieldTarget.Ice)
            {
                sr.sortingLayerName = "UI";
                sr.sortingOrder     = 10;
                FieldAssistant.main.PresentDetailMatch(gameObject, FieldTarget.Ice, 0.7f);
            }
            else    Destroy(gameObject);
            SlotGravity.Reshading();
        }
        else
        {
            GetComponent<Animation>().Play("IceCrush");
            sr.sprite   = sprites[level - 1];
        } 
    }
}
