using UnityEngine;

public class Enemy : Pet {
	protected int birth;
	protected bool mMatching = false;
	/// <summary>
	/// Each instance moves the shared matching counter by at most one. Repeating a value has no
	/// effect.
	/// </summary>
	protected bool
		matching {
		get {
			return mMatching;		
		}
		set {
			if(value==mMatching) {
				return;
			}
			mMatching = value;
			if(mMatching) {
				SessionAssistant.main.matching++;
			}
			else {
				SessionAssistant.main.matching--;
			}
		}
	}
	// Use this for initialization
	public virtual void Awake () {
		// Records the event count at creation.
		birth = SessionAssistant.main.eventCount;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
