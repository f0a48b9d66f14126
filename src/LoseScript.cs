/*
 * Plays the lose sequence as one timed coroutine. At once the character appears and its particles
 * play. After 1.5 s it eases to (0, -6.5, 0.56) over 2 s. After 3 s the UI frame plays "FrameLose"
 * once, and at 7 s both skeletons switch to looping idles.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class LoseScript : MonoBehaviour {
	
	public GameObject uiSkeleton;
    public GameObject characterSkeleton;

	// Use this for initialization
	void Start () {
		// Started by name, so StopCoroutine("PlayAnimation") can stop it.
		StartCoroutine ("PlayAnimation");
	}

	IEnumerator PlayAnimation(){
        characterSkeleton.SetActive(true);
        characterSkeleton.GetComponent<ParticleControl>().play();
        yield return new WaitForSeconds(1.5f);
        iTween.MoveTo(characterSkeleton, iTween.Hash("position", new Vector3(0f, -6.5f, 0.56f), "time", 2f, "easeType", iTween.EaseType.easeInOutCubic));
        // Runs while the 2 s move is still in progress, so the frame opens mid-move.
        yield return new WaitForSeconds(1.5f);
        
		uiSkeleton.SetActive (true);
		uiSkeleton.GetComponent<SkeletonGraphic> ().AnimationState.SetAnimation (0, "FrameLose", false);
		yield return new WaitForSeconds (4f);
		uiSkeleton.GetComponent<SkeletonGraphic> ().AnimationState.SetAnimation (0, "FrameLose_idle", true);
		characterSkeleton.GetComponent<SkeletonAnimation> ().AnimationState.SetAnimation (0, "Lose_Idle", true);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
