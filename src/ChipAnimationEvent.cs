/*
 * The PlayAnimation handler is empty, so calls to it do nothing.
 */
using UnityEngine;

public class ChipAnimationEvent : MonoBehaviour {

	void PlayAnimation(string name) {
	}
}
