/*
 * Shows the lose popup's score as "score/first-star score". ShowLosePopup, with or without a
 * target, sets up a count-up that Update animates; the target overload also shows the matching
 * goal icon. Awake must run first, since it finds the "Score_" Text and hides every goal icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseUI : MonoBehaviour {
    public GameObject enemyObject;
    public GameObject webObject;
    public GameObject iceObject;
    public GameObject missionObject;
    public GameObject collectObject;

	int MAX, score,firstStarScore, base_number;
	float shownTime, time_wait;
	Text scoreObject;
	bool updateScore, isPlaying;

	void Initialize(){
        enemyObject.SetActive(false);
        webObject.SetActive(false);
        iceObject.SetActive(false);
        missionObject.SetActive(false);
        collectObject.SetActive (false);
	}

	void Awake(){
		scoreObject = transform.Find ("Score_").GetComponent<Text> ();
		Initialize ();
	}

	public void ShowLosePopup(FieldTarget target){
		MAX = SessionAssistant.main.score;
		// The count-up starts at a third of the final score and moves in steps of a fiftieth of
		// it.
		score = MAX / 3;

		firstStarScore = DataAssistant.main.levelProfile.firstStarScore;
		
		base_number = MAX / 50;
		updateScore = false;
		// Scores of 200 or less skip the animation and are written at once; above 200 the step is
		// at least 4 (201 / 50), so the count always advances.
		isPlaying = MAX > 200;
		if (!SessionAssistant.main.reallyFinish) {
			// A short 0.3 s delay normally; 4.5 s when the session really finished.
			time_wait = 0.3f;
		}else{
			time_wait = 4.5f;
		}
		
		shownTime = Time.time;
		
		switch (target) {
		case FieldTarget.Web:
			webObject.SetActive(true);
			break;
		case FieldTarget.Ice:
			iceObject.SetActive(true);
			break;
		case FieldTarget.Mission:
			missionObject.SetActive(true);
			break;
		case FieldTarget.Enemy:
			enemyObject.SetActive(true);
			break;
            case FieldTarget.Collection:
                collectObject.SetActive(true);
                break;
            default:
			break;
		}

		print ("isPlaying: " + isPlaying);
		
		if (!isPlaying) {
			scoreObject.text = MAX + "/" + firstStarScore.ToString ();
		}
	}

    public void ShowLosePopup()
    {
        MAX = SessionAssistant.main.score;
        score = MAX / 3;
        
        firstStarScore = DataAssistant.main.levelProfile.firstStarScore;

        base_number = MAX / 50;
        updateScore = false;
        isPlaying = MAX > 200;
        if (!SessionAssistant.main.reallyFinish)
        {
            time_wait = 0.3f;
        }
        else
        {
            time_wait = 4.5f;
        }

        shownTime = Time.time;

        if (!isPlaying)
        {
            scoreObject.text = MAX + "/" + firstStarScore.ToString();
        }
    }
    void OnEnable(){
    }

	void Update(){
		// One step per frame after the delay, e.g. final 1000: start 333, step 20. At 973 the gap
		// 27 is within 40 (two steps), so it snaps to 1000 after 32 frames.
		if (isPlaying && shownTime + time_wait < Time.time && !updateScore) {

			if(score < MAX){
				score += base_number;
			}
			
			if(Mathf.Abs(score - MAX) <= 2 * base_number || score > MAX){
				score = MAX;
				updateScore = true;
			}
			
			scoreObject.text = score + "/" + firstStarScore.ToString ();
		}
	}
}
