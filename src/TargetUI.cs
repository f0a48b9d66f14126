/*
 * At start, shows the level's first-star score as the target in the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetUI : MonoBehaviour
{

    Text target;

	// Use this for initialization
	void Start ()
	{
        target = GetComponent<Text>();
        target.text = DataAssistant.main.levelProfile.firstStarScore.ToString();
	}
}
