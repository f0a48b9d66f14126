/*
 * An egg enemy counts down one step per Active call and shows the remaining count on its child
 * text. It switches to cracked sprites as it nears zero. At zero it either hatches through its
 * parent slot or crushes itself, when narrowNumber has already reached a nonzero narrowLimit.
 * Hatching raises the field and session counters and posts a "Tick" notification.
 */
using System.Collections;
using UnityEngine;

public class Egg : Enemy
{
    public int timer;
    public Chip chip;
    public Sprite[] broken_sprite;
    private int ijump;

    public override void Awake()
    {
        base.Awake();
        chip = GetComponent<Chip>();
        chip.chipType = "Enemy";
        chip.id = -2;
        chip.powerId = -1;
        chip.SetEnemyAnimation();

        chip.enemy = 5;
    }

    void Update()
    {
    }

    /// <summary>
    /// Must run before the first Active call, because Active only decrements and redraws the count.
    /// </summary>
    public void Initialize(int _timer)
    {
        timer = _timer;
        GetComponentInChildren<TMPro.TextMeshPro>().text = timer.ToString();
    }
    public override void Active()
    {
        timer--;
        GetComponentInChildren<TMPro.TextMeshPro>().text = timer.ToString();

        // Traced from Initialize(6): 5 changes nothing, 4 picks broken_sprite[0], 3 to 1 pick
        // broken_sprite[1] and play the warning, and 0 hatches. Below zero no branch runs.
        if (timer < 5 && timer > 3)
        {
            chip.SetSpriteEggBroken(broken_sprite[0]);
        }
        else if (timer <= 3 && timer > 0)
        {
            chip.SetSpriteEggBroken(broken_sprite[1]);
            GetComponent<Animation>().Play("EggWarning");
        } else if (timer == 0)
        {
            // A narrowLimit of zero disables the cap. With narrowLimit 3 and narrowNumber already
            // 3, the egg is crushed instead.
            if(FieldAssistant.main.levelInfo.narrowLimit <= FieldAssistant.main.field.narrowNumber && FieldAssistant.main.levelInfo.narrowLimit != 0)
            {
                DestroyEnemy();
            }
            else
            {
                Born();
                FieldAssistant.main.field.narrowNumber++;
                SessionAssistant.main.narrow_total++;
                NotificationCenter.DefaultCenter.PostNotification(this, "Tick");
            }
        }
    }

    void Born()
    {
        chip.parentSlot.BornChip();
    }

    public override void DestroyEnemy()
    {
        StartCoroutine("IDestroyEgg");
    }

    IEnumerator IDestroyEgg()
    {
        if(chip && chip.parentSlot)
        {
            // Cleared while parentSlot is still reachable, before ParentRemove runs.
            FieldAssistant.main.field.enemy[chip.parentSlot.slot.x, chip.parentSlot.slot.y] = 0;
        }
        
        var pos = chip.transform.position + new Vector3(0.5f, 0f, 0f);
        matching = true;
        GetComponent<Animation>().Play("Minimizing");
        AudioAssistant.Shot("EggCrush");
        GameObject clone = ContainAssistant.main.GetItem("EggCrush");
        clone.transform.position = transform.position;
        yield return new WaitForSeconds(0.1f);
        matching = false;
        chip.ParentRemove();
        // Waits for the Minimizing clip to end before the object is destroyed.
        while (GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }
        Destroy(gameObject);
    }
}
