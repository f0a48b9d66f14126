/*
 * Flies a Spine-animated object along a path. Tween starts the looping "fly" animation, then
 * collects the children of parent named "1" through childCount in that order. iTween then moves
 * the object through them in three seconds with easeInOutSine.
 */
using UnityEngine;

public class BirdFlyFollowPath : MonoBehaviour {

	private Transform[] path;
	public Transform parent;
	private Spine.Unity.SkeletonAnimation skeletonAnimation;

	private void Awake() {
		skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
	}
	public void Tween () {
		skeletonAnimation.AnimationName = "fly";
		skeletonAnimation.loop = true;
		SetPath();
		iTween.MoveTo(gameObject, iTween.Hash ("path", path, "time", 3f, "easetype", "easeInOutSine",
		"oncomplete", "complete"));
	}

	private void SetPath () {
		var count = parent.childCount;
		path = new Transform[count];
		for (int i = 0; i < count; i++) {
			path[i] = parent.Find((i + 1).ToString());
		}
	}
	void Update () {

	}
}
