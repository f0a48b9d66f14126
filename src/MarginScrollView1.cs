/*
 * Each LateUpdate, after scrolling has moved the RectTransform, keeps its anchored y within 0 to
 * MAXY and pins x to its value from Start.
 */
using UnityEngine;

public class MarginScrollView1 : MonoBehaviour {

	RectTransform Scroll;
	float posY = 269f, posX = -258f;
	[SerializeField]
	public float MAXY = 4000f;
	// Use this for initialization
	void Start () {
		Scroll = GetComponent<RectTransform>();
		// Replaces the initial posX; posY's initial value is likewise overwritten each frame.
		posX = Scroll.anchoredPosition.x;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		posY = Scroll.anchoredPosition.y;
		// A content dragged above MAXY or below 0 is pulled back to the limit at once.
		posY = Mathf.Clamp (posY, 0f, MAXY);
		posY = Mathf.Max (posY, 0f);
		posY = Mathf.Min (posY, MAXY);
		Scroll.anchoredPosition = new Vector2 (posX, posY);
		
	}
}
