using UnityEngine;
using System.Collections;

/// <summary>
/// A piece on the board. It glides toward its slot (parentSlot) and, while it glides, holds one
/// count of SessionAssistant.main.gravity. Specials run their own coroutines, started here by name.
/// </summary>
public class Chip : MonoBehaviour {

	public static Color[] colors = {
		new Color(1f, 0.2f, 0.2f, 1f), new Color(0.2f, 0.8f, 0.2f, 1f), new Color(0.2f, 0.4f, 1f, 1f),
		new Color(1f, 0.9f, 0.1f, 1f), new Color(0.7f, 0.3f, 0.9f, 1f), new Color(0.5f, 0.5f, 0.5f, 1f)
	};
	public const float speed = 10f;

	public SlotForChip parentSlot;
	public int id;
	public string chipType = "SimpleChip";
	public int powerId;
	public ItemType itemType;
	public int enemy;
	public int movementID;
	public bool move;
	public bool destroing;
	public bool eated;
	public bool isTutorial;
	public GameObject ticker;

	void Update () {
		if (!parentSlot) {
			SetMove(false);
			return;
		}
		Vector3 p = transform.position;
		Vector3 t = parentSlot.transform.position;
		float dx = t.x - p.x, dy = t.y - p.y;
		float d = (float)System.Math.Sqrt(dx * dx + dy * dy);
		float step = speed * Time.deltaTime;
		if (d <= step) {
			transform.position = t;
			SetMove(false);
		} else {
			transform.position = new Vector3(p.x + dx / d * step, p.y + dy / d * step, t.z);
			SetMove(true);
		}
	}

	void OnDestroy () {
		SetMove(false);
	}

	/// <summary>
	/// Raises the session's gravity counter when the chip starts gliding and lowers it on arrival.
	/// </summary>
	public void SetMove (bool value) {
		if (value == move) return;
		move = value;
		if (!SessionAssistant.main) return;
		if (move) SessionAssistant.main.gravity++;
		else if (SessionAssistant.main.gravity > 0) SessionAssistant.main.gravity--;
	}

	/// <summary>
	/// Enemies, bats, running mix effects and pieces going off stay where they are.
	/// </summary>
	public bool CanMove () {
		return !destroing && chipType != "Enemy" && chipType != "Bat" && !GetComponent<BombMixEffect>();
	}

	public void ParentRemove () {
		if (parentSlot && parentSlot.chip == this) {
			parentSlot.chip = null;
			SlotGravity.Wake();
		}
		parentSlot = null;
	}

	MonoBehaviour Power () {
		switch (chipType) {
		case "FireBomb": return GetComponent<FireBomb>();
		case "CrystalBomb": return GetComponent<CrystalBomb>();
		case "BookBomb": return GetComponent<BookBomb>();
		case "SimpleChip": return GetComponent<SimpleChip>();
		}
		return null;
	}

	public void DestroyChip () {
		BombMixEffect mix = GetComponent<BombMixEffect>();
		if (mix) {
			mix.DestroyChipFunction();
			return;
		}
		if (destroing || eated) return;
		MonoBehaviour power = Power();
		if (!power) return;
		destroing = true;
		power.StartCoroutine(chipType == "CrystalBomb" ? "DestroyCrystal" : "DestroyChipFunction");
	}

	/// <summary>
	/// The black hole swallows specials without setting them off.
	/// </summary>
	public void DestroyChipInMix () {
		MonoBehaviour power = Power();
		if (!power || chipType == "SimpleChip") {
			DestroyChip();
			return;
		}
		if (destroing) return;
		destroing = true;
		// Used up: it no longer counts as a chip of its colour.
		id = -1;
		power.StartCoroutine("MixChipFunction");
	}

	/// <summary>
	/// A book bomb swapped with a colour clears every chip of that colour.
	/// </summary>
	public void DestroyBookType (int colour) {
		BookBomb book = GetComponent<BookBomb>();
		if (!book || destroing) return;
		destroing = true;
		book.StartCoroutine("DestroyBookType", colour);
	}

	public void EatChip () {
		MonoBehaviour power = Power();
		if (power && chipType != "SimpleChip") {
			destroing = true;
			power.StartCoroutine("EatChipFunction");
			return;
		}
		eated = true;
		ParentRemove();
		Destroy(gameObject);
	}

	public void CrushIce () {
		if (parentSlot) FieldAssistant.main.IceCrush(parentSlot.slot.x, parentSlot.slot.y);
	}

	public void PlayAnimation (string name, bool loop) {
		Spine.Unity.SkeletonAnimation skeleton = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		if (skeleton && skeleton.AnimationState != null) skeleton.AnimationState.SetAnimation(0, name, loop);
	}

	public void SetEnemyAnimation () {
		if (!ticker) {
			Spine.Unity.SkeletonAnimation skeleton = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
			ticker = skeleton ? skeleton.gameObject : gameObject;
		}
		PlayAnimation("idle", true);
	}

	public void SetSpriteEggBroken (Sprite sprite) {
		SpriteRenderer sr = GetComponentInChildren<SpriteRenderer>();
		if (sr) sr.sprite = sprite;
	}

	public void ChipHide () {
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true)) sr.color = new Color(1, 1, 1, 0);
	}

	public void ChipShow () {
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true)) sr.color = new Color(1, 1, 1, 1);
	}
}
