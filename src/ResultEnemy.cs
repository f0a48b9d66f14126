/*
 * Result panel for the level's enemies. Awake hides all five icons, then shows those whose level
 * age is positive, in the fixed order spider, frog, penguine, tomb, narrow, each placed on the
 * next slot in positions. Every enable then writes "destroyed/total" for each shown enemy.
 */
using UnityEngine;

public class ResultEnemy : MonoBehaviour {

	/// <summary>
	/// Needs one slot per enabled enemy type; a level with only frog and tomb puts frog at
	/// positions[0] and tomb at positions[1].
	/// </summary>
	public Transform[] positions;

	public GameObject spiderObject;
	public GameObject frogObject;
	public GameObject penguineObject;
	public GameObject tombObject;
	public GameObject narrowObject;

	private int count;

	void Initialize(){
		spiderObject.SetActive (false);
		frogObject.SetActive (false);
		penguineObject.SetActive (false);
		tombObject.SetActive (false);
		narrowObject.SetActive (false);
	}

	void Awake () {
		
		Initialize ();

		// Awake runs before the first OnEnable, so the icons are placed before their texts are
		// written.
		if (DataAssistant.main.levelProfile.spiderAge > 0) {
			spiderObject.SetActive (true);
			spiderObject.transform.position = positions[count].position;
			count++;
		}

		if (DataAssistant.main.levelProfile.frogAge > 0) {
			frogObject.SetActive (true);
			frogObject.transform.position = positions[count].position;
			count++;
		}

		if (DataAssistant.main.levelProfile.penguineAge > 0) {
			penguineObject.SetActive (true);
			penguineObject.transform.position = positions[count].position;
			count++;
		}

		if (DataAssistant.main.levelProfile.tombAge > 0) {
			tombObject.SetActive (true);
			tombObject.transform.position = positions[count].position;
			count++;
		}

		if (DataAssistant.main.levelProfile.narrowAge > 0) {
			narrowObject.SetActive (true);
			narrowObject.transform.position = positions[count].position;
			count++;
		}

		count = 0;

	}

	
	void OnEnable () {

		if (DataAssistant.main.levelProfile.spiderAge > 0) {
			int total 	 = FieldAssistant.main.field.spiderNumber;
			// A spider total of 8 with 3 still in the session shows "5/8".
			int destroyed = total - SessionAssistant.main.spider;
			spiderObject.GetComponentInChildren<UnityEngine.UI.Text> ().text = string.Format("{0}/{1}",destroyed,total);
			count ++;
		}
		
		if (DataAssistant.main.levelProfile.frogAge > 0) {
			int total 	  = FieldAssistant.main.field.frogNumber;
			int destroyed = total - SessionAssistant.main.frog;
			frogObject.GetComponentInChildren<UnityEngine.UI.Text> ().text = string.Format("{0}/{1}",destroyed,total);
			count ++;
		}
		
		if (DataAssistant.main.levelProfile.penguineAge > 0) {
			int total 	  = FieldAssistant.main.field.penguineNumber;
			int destroyed = total - SessionAssistant.main.penguine;
			// Penguine, tomb and narrow read a direct child named "Text", while spider and frog
			// take the first Text found in children.
			penguineObject.transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text = string.Format("{0}/{1}",destroyed,total);
			count ++;
		}
		
		if (DataAssistant.main.levelProfile.tombAge > 0) {
			int total 	  = FieldAssistant.main.field.tombNumber;
			int destroyed = total - SessionAssistant.main.tomb;
			tombObject.transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text = string.Format("{0}/{1}",destroyed,total);
			count ++;
		}
		
		if (DataAssistant.main.levelProfile.narrowAge > 0) {
			// Narrow takes both numbers straight from the session's narrow_total and narrow_die
			// instead of subtracting.
			int total 	  = SessionAssistant.main.narrow_total;
			int destroyed = SessionAssistant.main.narrow_die;
			narrowObject.transform.Find ("Text").GetComponent<UnityEngine.UI.Text> ().text = string.Format("{0}/{1}",destroyed,total);
			count ++;
		}

		count = 0;

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
