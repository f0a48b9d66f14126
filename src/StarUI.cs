/*
 * Lights up to three star images as the session score passes the level's three star thresholds.
 * Start collects one Image per child in order, so children 0, 1 and 2 stand for the first, second
 * and third star. Update tests every threshold each frame, and a flag per star makes its sprite
 * swap, sound and StarCrush effect happen once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StarUI : MonoBehaviour
{

    public Sprite starSprite;

    bool firstStarShown = false;
    bool secondStarShown = false;
    bool thirdStarShown = false;
    /// <summary>
    /// Filled in Start; Update indexes 0 to 2, so the object needs at least three children.
    /// </summary>
    private List<Image> images;

    // Use this for initialization
    void Start()
    {
        images = new List<Image> ();
        for (int i = 0; i < transform.childCount; i++) {
            images.Add (transform.GetChild (i).GetComponent<Image> ());
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The comparison is strict: a score exactly equal to firstStarScore does not earn the
        // star.
        if (SessionAssistant.main.score > DataAssistant.main.levelProfile.firstStarScore && !firstStarShown) {
            firstStarShown = true;
            if(images[0])
                images[0].sprite = starSprite;
            AudioAssistant.Shot("star1");

            GameObject effect = ContainAssistant.main.GetItem ("StarCrush");
			if(images[0])
            effect.transform.position = images [0].transform.position;
        }

        if (SessionAssistant.main.score > DataAssistant.main.levelProfile.secondStarScore && !secondStarShown) {
            secondStarShown = true;
			if(images[1])
            images [1].sprite = starSprite;
            AudioAssistant.Shot("star2");
            GameObject effect = ContainAssistant.main.GetItem ("StarCrush");
			if(images[1])
            effect.transform.position = images [1].transform.position;
        }

        if (SessionAssistant.main.score > DataAssistant.main.levelProfile.thirdStarScore && !thirdStarShown) {
            thirdStarShown = true;
			if(images[2])
            images [2].sprite = starSprite;
            AudioAssistant.Shot("star3");
            GameObject effect = ContainAssistant.main.GetItem ("StarCrush");
            effect.transform.position = images [2].transform.position;
        }
    }
}
