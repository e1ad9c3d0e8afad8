// Stand-in for Unity's UnityEngine.EventSystems: the event system, pointer event data and the handler interface the game
// implements. No raycasting: the host delivers pointer events to the handlers it chooses.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 10;
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    public abstract class BaseEventData
    {
        protected BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId;
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
}
