// Stand-in for UnityEngine.EventSystems (Unity's input events): the drag handler interfaces and
// the pointer data a host passes when it drags (begin, drag, end) across the screen.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        // Screen position in pixels.
        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
