/*
 * Tints a level map sprite by pointer state: red idle, green hovered, magenta dragging, blue
 * clicked. A click that ends a drag is ignored; any other click calls
 * LevelsMap._instance.On_Click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelSelectUI : MonoBehaviour, IPointerClickHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler {
	SpriteRenderer sprite;
	Color target = Color.red;

	void Awake(){
		sprite = GetComponent<SpriteRenderer>();
	}

	void Update(){
		if (sprite) {
			// MoveTowards treats the colour as a 4D vector, so it moves at most 10 units of RGBA
			// distance per second.
			sprite.color = Vector4.MoveTowards(sprite.color, target, Time.deltaTime * 10);
		}
	}

	public void OnPointerClick(PointerEventData eventData){
		if (eventData.dragging) {
			return;
		}

		LevelsMap._instance.On_Click ();
		target = Color.blue;
	}

	public void OnDrag(PointerEventData eventData){
		target = Color.magenta;
	}

	public void OnPointerEnter(PointerEventData eventData){
		target = Color.green;
	}
	
	public void OnPointerExit(PointerEventData eventData){
		target = Color.red;
	}
}
