// Stand-in for the Unity engine's UnityEngine.EventSystems: the handler interfaces and event data; the
// host calls a handler where the engine would on a tap.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }

        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
        public int clickCount { get; set; }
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
                if (s_current == null)
                {
                    s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_current;
            }
            set { s_current = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _selected; }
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

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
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
