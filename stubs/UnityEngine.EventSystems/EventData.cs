// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (Unity UI): the data an event handler receives.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        internal BaseEventData(EventSystem eventSystem) => m_EventSystem = eventSystem;

        // As in Unity, the event system's current selection: setting it selects the object.
        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set
            {
                if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this);
            }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        // The object that took the press (receives pointer up) and the click handler found at press time.
        internal GameObject pointerPress;
        internal GameObject pointerClick;
        internal bool eligibleForClick;

        internal PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }

        public bool dragging { get; set; }

        public GameObject pointerDrag { get; set; }
    }
}
