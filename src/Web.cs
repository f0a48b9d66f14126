/*
 * A layered web covering one slot: level picks sprite level-1 and is mirrored into the field's web
 * grid. WebCrush lowers the level on each hit and spawns a crush effect; at zero it scores, then
 * either presents the web toward the level target or destroys it. WebRelease lowers only an
 * ice-free level-3 web. The Reset coroutine clears crush after 0.2 seconds, so repeated hits
 * inside that window are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Web : MonoBehaviour {
    public Slot slot;
    public Sprite[] sprites;
    public int level = 1;
    public Sprite replaceSprite;

    SpriteRenderer sr;
    bool destroying;
    bool crush;
  
    // Start is called before the first frame update
    void Start() {
        sr = GetComponent<SpriteRenderer>();
        // Level must be from 1 to sprites.Length, or this index throws.
        sr.sprite = sprites[level-1];
    }

    public void SetGravity() {
        // Only a level-3 web stops items from falling through its slot.
        if (level == 3) {
            slot.gravity = false;
        }else {
            slot.gravity = true;
        }
        //ghost set by web^^
        if (slot.y < 9 && FieldAssistant.main.field.ghost[slot.x, slot.y]) {
            WebHide();
        }
    }

    public void WebHide() {
        // WebHide can run before Start, so the renderer is fetched here if needed.
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
        }
        sr.color = new Color(0, 0, 0, 0);
    }

    public void WebShow() {
        sr.color = new Color(1, 1, 1, 1);
    }

    public void SetSprite() {
        sr.sprite = sprites[level - 1];
    }

    public void WebCrush() {
        // Once cleared, destroying blocks every later hit.
        if (destroying) {
            return;
        }
        if (crush) {
            return;
        }
        slot.gravity = true;
        crush = true;
        StartCoroutine("Reset");
        GameObject crash = ContainAssistant.main.GetItem("WebCrush");
        crash.transform.position = transform.position;
        // For example, level 2 drops to 1 and shows sprites[0].
        level--;
        int x = slot.x;
        int y = slot.y;
        FieldAssistant.main.field.web[x, y] = level;
        if(level == 0) {
            FieldAchievement.main.UpdateDestroyedWeb();
            Vector3 v2d = slot.transform.position + new Vector3(0.3f, 0f, 0f);
            slot.ChargeScore(ScoreConstant.WebScore,1);
            if (DataAssistant.main.levelProfile.target == FieldTarget.Web) {
                // When webs are the level target, the object is restyled on the UI layer for the
                // target animation instead of being destroyed.
                sr.sprite = replaceSprite;
                sr.sortingLayerName = "UI";
                sr.sortingOrder = 10;
         
                FieldAssistant.main.PresentDetailMatch(gameObject, FieldTarget.Web, 0.7f);
            }else {
                Destroy(gameObject);
            }
            destroying = true;   
        }else {
            if (level - 1 >= 0) {
                sr.sprite = sprites[level - 1];
            }
        }
    
    }

    public void WebRelease() {
        if (crush) {
            return;
        }
        if (slot.GetIce()) {
            return;
        }
        // Only a level-3 web is released, dropping it to 2.
        if (level < 3) {
            return;
        }
        crush = true;
        StartCoroutine("Reset");
        slot.gravity = true;
        SlotGravity.Reshading();
        GameObject crash = ContainAssistant.main.GetItem("WebCrush");
        crash.transform.position = transform.position;
        level--;
        int x = slot.x;
        int y = slot.y;
        FieldAssistant.main.field.web[x, y] = level;
        if (level - 1 >= 0) {
            sr.sprite = sprites[level - 1];
        }

    }

    IEnumerator Reset() {
        yield return new WaitForSeconds(0.2f);
        crush = false;
    }
}
