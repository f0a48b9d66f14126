/*
 * Flies an item object in two tweened legs. StartThrow lifts it one unit above the given start in
 * 0.3 seconds, and iTween then calls middle, which plays a sound, spins it and moves it to the end
 * in one second. iTween next calls complete, which posts an UpdateChips notification with the item
 * type and its chip count, then destroys the object. StartThrow must be called for this chain to
 * begin.
 */
using System.Collections;
using UnityEngine;

public class HermitUtils : MonoBehaviour
{
    private bool startThrow = false;
    private float incrementor = 0;
    private Vector3 startPos = new Vector3(0, 0, 0);
    private Vector3 endPos = new Vector3(0, 0, 10);
    private float height = 3.0f;
    float time_;
    Transform start;
    ItemType itemType;
    int sign = 1;

    private void Awake() {
        startPos = transform.position;
    }

    public void StartThrow(Vector3 start, Vector3 end, ItemType _itemtype, int sign) {
        startPos = start + new Vector3(0, 1, 0);
        iTween.MoveTo(gameObject, iTween.Hash("position", startPos, "time", 0.3f,
            "easeType", iTween.EaseType.linear, "onComplete", "middle", "onCompleteTarget", gameObject));
        endPos = end;
        startThrow = true;
        itemType = _itemtype;
        time_ = Time.time;
        this.sign = sign;      
    }

    public void middle() {
        AudioAssistant.Shot("cardFly");
        iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "time", 1f,
            "easeType", iTween.EaseType.easeInOutCubic, "onComplete", "complete", "onCompleteTarget", gameObject));
        // iTween RotateBy amounts are fractions of a full turn, so 1.0 spins the item once around
        // z.
        iTween.RotateBy(gameObject, iTween.Hash("z", 1.0f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.none));
        startThrow = false;
    }

    public void complete() {
        Hashtable ht = new Hashtable();
        // The chip count is read on arrival, not when the throw began.
        int chipCount = FieldAssistant.main.levelInfo.getChip(itemType);
        ht.Add("0", itemType);
        ht.Add("1", chipCount);

        NotificationCenter.DefaultCenter.PostNotification(this, "UpdateChips", ht);

        Destroy(gameObject);
    }

}
