// Stand-in for Unity's EventSystems pointer and drag handlers: the host calls them directly.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public int clickCount;
		public Camera pressEventCamera;
	}
}
