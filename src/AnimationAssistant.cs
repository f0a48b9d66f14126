using UnityEngine;
using System.Collections;

/// <summary>
/// The movement of a swap: both chips glide into each other's slot, and back again when the swap
/// makes nothing. swaping also holds while a crystal bomb waits for its second blast.
/// </summary>
public class AnimationAssistant : MonoBehaviour {

	public static AnimationAssistant main;

	public bool swaping = false;
	// Board editor: enemies may be swapped too.
	public bool m_enemy = false;

	void Awake () {
		main = this;
	}

	public void SwapTwoItem (Slot a, Slot b) {
		if (swaping || !SessionAssistant.main.CanSwap(a, b)) return;
		Chip ca = a.GetChip(), cb = b.GetChip();
		if (Tutorial.main && !Tutorial.main.CheckHighlightItems(ca, cb)) return;
		StartCoroutine(Swap(a, b, ca, cb, SessionAssistant.main.SwapKind(a, b)));
	}

	IEnumerator Swap (Slot a, Slot b, Chip ca, Chip cb, int kind) {
		swaping = true;
		SessionAssistant.main.animate++;
		AudioAssistant.Shot(kind > 0 ? "SwapSuccess" : "SwapFailed");
		a.SetChip(cb);
		b.SetChip(ca);
		while ((ca && ca.move) || (cb && cb.move)) yield return null;
		if (kind == 0) {
			a.SetChip(ca);
			b.SetChip(cb);
			while ((ca && ca.move) || (cb && cb.move)) yield return null;
		} else {
			SessionAssistant.main.OnSwap(a, b, kind);
			if (Tutorial.main && Tutorial.main.isActive) Tutorial.main.NextTutorial();
		}
		SessionAssistant.main.animate--;
		swaping = false;
	}
}
