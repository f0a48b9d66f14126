/*
 * Flies a star object to a destination over 0.8 seconds while spinning it, then plays a sound
 * named after the object and moves a pooled "StarCrush" effect to where it landed.
 */
using UnityEngine;

public class StarMoveByPath : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}

	public void MoveStarByPath(Vector3 destination)
	{
		// iTween calls OnComplete by name on this object when the move finishes.
		iTween.MoveTo(gameObject, iTween.Hash("position", destination, "time", 0.8f, "easeType", iTween.EaseType.linear, "onComplete", "OnComplete"));
		iTween.RotateBy(gameObject, iTween.Hash("z", 1.0f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.none));
	}

	private void OnComplete()
	{
		AudioAssistant.Shot(gameObject.name);
		GameObject effect = ContainAssistant.main.GetItem("StarCrush");
		effect.transform.position = transform.position;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
