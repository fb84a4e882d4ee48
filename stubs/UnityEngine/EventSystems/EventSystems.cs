// Stand-in for UnityEngine.EventSystems (Unity is not available here): UIBehaviour, the pointer/drag handler interfaces (bare markers: nothing here sends pointer events), event data, EventSystem, EventTrigger.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { }
    public interface IPointerExitHandler : IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { }
    public interface IEndDragHandler : IEventSystemHandler { }
    public interface IDropHandler : IEventSystemHandler { }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem instance;

        // Every UI scene holds one event system; the first use makes it.
        public static EventSystem current
        {
            get
            {
                if (instance == null) instance = new GameObject("EventSystem").AddComponent<EventSystem>();
                return instance;
            }
        }

        // True when the mouse is inside the screen rectangle of an active UI graphic (overlay canvas: world units are pixels).
        // Found once a frame for a mouse position (a map's every cell asks each frame).
        int overFrame = -1;
        Vector3 overAt;
        bool over;
        public bool IsPointerOverGameObject()
        {
            Vector3 p = Input.mousePosition;
            if (overFrame == Time.frameCount && overAt == p) return over;
            overFrame = Time.frameCount;
            overAt = p;
            over = FindObjectsOfType<Graphic>().Any(g =>
            {
                Rect r = g.rectTransform.rect;
                Vector3 o = g.rectTransform.position;
                return p.x >= o.x + r.x && p.x < o.x + r.x + r.width && p.y >= o.y + r.y && p.y < o.y + r.y + r.height;
            });
            return over;
        }
    }

    public enum EventTriggerType { PointerDown }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        List<Entry> entries = new List<Entry>();
        public List<Entry> triggers { get { return entries; } }
    }
}
