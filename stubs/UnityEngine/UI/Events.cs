// Stand-in for Unity (UnityEngine.Events, UnityEngine.EventSystems): listeners and pointer handler interfaces; events are the handler calls themselves.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>
        /// The event system passed in is ignored here, whereas Unity keeps it with the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }

        public int pointerId;
        public Vector2 position;
        public Vector2 delta;
        public Camera pressEventCamera;
    }

    public class EventSystem : MonoBehaviour
    {
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 5;
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        public string horizontalAxis = "Horizontal";
        public string verticalAxis = "Vertical";
    }

    public class TouchInputModule : MonoBehaviour { }
}
