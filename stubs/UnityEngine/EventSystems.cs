// Stand-in for UnityEngine.EventSystems (pointer event data and handler interfaces) of the Unity engine API, written from the game's calls.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public bool dragging { get; set; }
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
