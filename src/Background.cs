using UnityEngine;

public class Background : MonoBehaviour
{

	public Sprite[] bgs;      // List of all available backgrounds
	
	// Use this for initialization
	void Start ()
	{
		//get level
		int level = DataAssistant.main.levelProfile.level;
		// 16 levels share each background, e.g. level 35 -> 35/16 = 2 -> bgs[2]. It is capped at
		// index 15, so bgs needs 16 entries.
		int number = level / 16;
		number = Mathf.Min(number, 15);
		this.transform.GetComponentInChildren<SpriteRenderer>().sprite = bgs[number];
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
