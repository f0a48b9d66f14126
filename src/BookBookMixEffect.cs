/*
 * Clears the whole board as a coroutine mix effect. Once the chip from GetChip has a parent slot
 * and CanIWait allows it, it turns on gravity for that slot and sideSlot, scores, and shows a
 * pooled black hole for five seconds. When the level tracks Book items, it also fires up to two
 * Book items 0.3 s apart. It then crushes every slot in FieldAssistant.main.slots and waits two
 * seconds before lowering matching, clearing destroingLock and calling DestroyChipFunction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BookBookMixEffect : BombMixEffect {

    public Powerup targetBomb;

    Vector3 basePosition;

	void Start () {
        basePosition = GameObject.Find("basePosition").transform.position;
        StartCoroutine(MixEffect());
	}

	IEnumerator MixChipFunction(){

		yield return 0;

	}

	IEnumerator MixEffect(){

        yield return 0;

        var chip = GetChip ();

        // A chip can exist before it is placed in a slot, and the slot is read just below, so this
        // polls once per frame until one is set.
        while (chip.parentSlot == null)
        {
            yield return 0;
        }
        chip.parentSlot.slot.gravity = true;
        sideSlot.gravity = true;
        transform.position = chip.parentSlot.transform.position;

                while (!SessionAssistant.main.CanIWait ()) {
					yield return 0;
				}

				// matching is raised here and lowered only at the end of MixEffect, so it brackets
				// the whole effect.
				SessionAssistant.main.matching++;
            
                SessionAssistant.main.ShowEmotional ("BLACK HOLE");

				chip.parentSlot.slot.SetScore (ScoreConstant.BookBookMixScore, 1);

				var blackHole = ContainAssistant.main.GetItem("BlackHole");
                blackHole.transform.position = transform.position;
                Destroy(blackHole, 5f);
				AudioAssistant.Shot ("BlackHole");


		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Book)){
			var item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			// Columns above 4 give -1 and the rest give 1; for example, x = 6 gives -1 and x = 2
			// gives 1.
			int dir = chip.parentSlot.slot.x > 4 ? -1 : 1;
			FieldAssistant.main.KillAnItem(ItemType.Book, item, dir);
		}                

		yield return new WaitForSeconds (0.3f);

		if(FieldAssistant.main.levelInfo.CheckChipById(ItemType.Book)){
			var item = ContainAssistant.main.GetItem("item");
			item.transform.position = transform.position;
			int dir = chip.parentSlot.slot.x > 4 ? -1 : 1;
				FieldAssistant.main.KillAnItem(ItemType.Book, item, dir);
				
		}


		// 슬롯 업데이트
		var target = FieldAssistant.main.slots;

		yield return new WaitForSeconds (0.2f);
		SessionAssistant.main.eventCount++;
				
		foreach (KeyValuePair<string, Slot> pair in target)
		{
		    if (pair.Value)
		    {
		        CrushSlot(pair.Value);

		    }
		}

		yield return new WaitForSeconds (2f);
		SessionAssistant.main.matching--;
		destroingLock = false;
		DestroyChipFunction();
	}

    void CrushSlot(Slot s)
    {
        if (s)
        {
            int x = s.x;
            int y = s.y;
            // Rows from 9 up are left alone. A ghost takes the whole crush; otherwise enemy, block
            // and web are crushed, plus ice and the chip when a chip is present.
            if (y < 9)
            {
                if (s.GetGhost())
                {
                    s.GetGhost().GhostCrush();
                }
                else
                {
                    FieldAssistant.main.EnemyCrush(x, y, false);
                    FieldAssistant.main.BlockCrush(x, y, false);
                    FieldAssistant.main.WebCrushOne(x, y);

                    if (s.GetChip())
                    {
                        FieldAssistant.main.IceCrush(x, y);
                        s.GetChip().DestroyChipInMix();
                    }
                }
            }
        }
    }
}
