// Stand-in for UnityEngine.UI (Unity's uGUI components), written from the game's calls; state only, nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public bool isOn { get; set; }
		/// <summary>
		/// Unity's Toggle also raises onValueChanged and follows a toggle group; this one only
		/// flips isOn.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) isOn = !isOn; }
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class ScrollRect : MonoBehaviour
	{
		public float verticalNormalizedPosition { get; set; }
	}
}
