using UnityEngine;

/// <summary>
/// A blocker filling a cell; each hit takes one level, and the last one frees the slot.
/// </summary>
public class Block : MonoBehaviour {

	public Slot slot;
	public int level = 1;
	public Sprite[] sprites;

	float lockTime = -1f;

	public void Initialize () {
		slot.gravity = false;
		SetSprite();
	}

	void SetSprite () {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr && sprites != null && level > 0 && level <= sprites.Length) sr.sprite = sprites[level - 1];
	}

	public void BlockCrush () {
		// One hit per event: repeated calls within 0.1 s count once.
		if (level <= 0 || Time.time < lockTime) return;
		lockTime = Time.time + 0.1f;
		level--;
		FieldAssistant.main.field.SetBlock(slot.x, slot.y, level);
		if (level > 0) {
			SetSprite();
			return;
		}
		slot.ChargeScore(ScoreConstant.BlockScore, 1);
		slot.SetBlock(null);
		slot.gravity = true;
		Destroy(gameObject);
		SlotGravity.Reshading();
	}
}
