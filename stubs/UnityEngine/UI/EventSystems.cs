// Stand-in for the Unity engine's UnityEngine.EventSystems: the handler interfaces and event data; the
// host calls a handler where the engine would on a tap.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, unlike Unity, which keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>Keeps the selected UI object; selecting calls the old one's OnDeselect and the new one's OnSelect.</summary>
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;
        private GameObject _selected;

        public static EventSystem current
        {
            get
            {
                // Creates an event system on demand, unlike Unity, which returns null when none
                // exists.
                if (s_current == null)
                {
                    s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_current;
            }
            set { s_current = value; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == _selected)
            {
                return;
            }
            BaseEventData data = new BaseEventData(this);
            if (_selected != null)
            {
                foreach (IDeselectHandler handler in _selected.GetComponents<IDeselectHandler>())
                {
                    handler.OnDeselect(data);
                }
            }
            _selected = selected;
            if (_selected != null)
            {
                foreach (ISelectHandler handler in _selected.GetComponents<ISelectHandler>())
                {
                    handler.OnSelect(data);
                }
            }
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
