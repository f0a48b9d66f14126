/*
 * Shows the session's spider count in a Text. On each "Tick" notification it refreshes the count,
 * or at zero swaps its parent panel for the ticker object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpiderUI : MonoBehaviour
{
	Text spider;
    public GameObject ticker;

	void Awake()
	{
		spider = GetComponent<Text>();
        // The component subscribes only when the level's spiderAge is positive; otherwise Start
        // sets the text once.
        if(DataAssistant.main.levelProfile.spiderAge > 0)
            NotificationCenter.DefaultCenter.AddObserver(this, "Tick");
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.3f);
		spider.text = SessionAssistant.main.spider.ToString();
	}

    public void Tick()
    {
        if (SessionAssistant.main.spider == 0)
        {
            if (ticker)
            {
                ticker.SetActive(true);
            }
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            spider.text = SessionAssistant.main.spider.ToString();
        }
    }
}
