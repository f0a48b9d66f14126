// Stand-in for UnityEngine.EventSystems (pointer event data and handler interfaces) of the Unity engine API, written from the game's calls.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public bool dragging { get; set; }
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
