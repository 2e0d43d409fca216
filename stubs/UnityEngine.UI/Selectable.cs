// Stand-in for UnityEngine.UI.Selectable, Navigation, Button and Slider (Unity UI): interactable state, navigation (explicit links, or
// the nearest selectable in the direction), click, submit and value events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        [SerializeField] private Mode m_Mode;
        [SerializeField] private Selectable m_SelectOnUp;
        [SerializeField] private Selectable m_SelectOnDown;
        [SerializeField] private Selectable m_SelectOnLeft;
        [SerializeField] private Selectable m_SelectOnRight;

        public Mode mode { get => m_Mode; set => m_Mode = value; }

        public Selectable selectOnUp { get => m_SelectOnUp; set => m_SelectOnUp = value; }

        public Selectable selectOnDown { get => m_SelectOnDown; set => m_SelectOnDown = value; }

        public Selectable selectOnLeft { get => m_SelectOnLeft; set => m_SelectOnLeft = value; }

        public Selectable selectOnRight { get => m_SelectOnRight; set => m_SelectOnRight = value; }
    }

    // As in Unity, a selectable takes pointer presses (a left press selects it) and select events; the visual state transitions are not drawn.
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] private bool m_Interactable = true;

        public Navigation navigation
        {
            get => m_Navigation;
            set => m_Navigation = value;
        }

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (m_Interactable && m_Navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
        }

        void ISelectHandler.OnSelect(BaseEventData eventData)
        {
        }

        void IDeselectHandler.OnDeselect(BaseEventData eventData)
        {
        }

        // As Unity's Selectable.OnMove: the selectable found in that direction, if active, becomes the selection.
        void IMoveHandler.OnMove(MoveDirection direction, BaseEventData eventData)
        {
            Selectable next = direction switch
            {
                MoveDirection.Left => FindSelectableOn(m_Navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left),
                MoveDirection.Right => FindSelectableOn(m_Navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right),
                MoveDirection.Up => FindSelectableOn(m_Navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up),
                MoveDirection.Down => FindSelectableOn(m_Navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down),
                _ => null
            };
            if (next != null && next.isActiveAndEnabled) eventData.selectedObject = next.gameObject;
        }

        // Explicit navigation follows its link; automatic (horizontal, vertical) navigation looks for the nearest one.
        private Selectable FindSelectableOn(Selectable link, Navigation.Mode axis, Vector3 direction)
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit) return link;
            return (m_Navigation.mode & axis) != 0 ? FindSelectable(transform.rotation * direction) : null;
        }

        // Unity's Selectable.FindSelectable: from the edge of this rect in that direction, the interactable, navigable
        // selectable whose centre lies ahead with the best score (distance along the direction over squared distance).
        private Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            Vector3 localDir = Quaternion.Inverse(transform.rotation) * dir;
            Vector3 pos = transform.TransformPoint(PointOnRectEdge(transform as RectTransform, localDir));
            float maxScore = float.NegativeInfinity;
            Selectable bestPick = null;
            foreach (Selectable sel in FindObjectsOfType<Selectable>())
            {
                // Only the selectable's own interactable flag is checked here; Unity's
                // IsInteractable also gives false when a parent CanvasGroup blocks interaction.
                if (sel == this || !sel.isActiveAndEnabled || !sel.interactable || sel.navigation.mode == Navigation.Mode.None) continue;
                Vector3 center = sel.transform is RectTransform rect ? (Vector3)Center(rect.rect) : Vector3.zero;
                Vector3 myVector = sel.transform.TransformPoint(center) - pos;
                float dot = Dot(dir, myVector);
                if (dot <= 0) continue;
                float score = dot / Dot(myVector, myVector);
                if (score > maxScore)
                {
                    maxScore = score;
                    bestPick = sel;
                }
            }
            return bestPick;
        }

        private static Vector3 PointOnRectEdge(RectTransform rect, Vector2 dir)
        {
            if (rect == null) return Vector3.zero;
            if (dir != Vector2.zero) dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
            Rect r = rect.rect;
            return Center(r) + new Vector2(r.width * dir.x * 0.5f, r.height * dir.y * 0.5f);
        }

        private static Vector2 Center(Rect r) => new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);

        private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!isActiveAndEnabled || !interactable) return;
            m_OnClick.Invoke();
        }

        // Enter on the selected button presses it, as a click does.
        void ISubmitHandler.OnSubmit(BaseEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable) return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        // Unity's defaults: minValue 0, maxValue 1.
        public float value
        {
            get => m_Value;
            set
            {
                // The range is fixed at 0 to 1 here, with no whole-number rounding; Unity clamps
                // to the slider's settable minValue and maxValue and rounds when wholeNumbers is
                // on.
                float newValue = Mathf.Clamp01(value);
                if (m_Value == newValue) return;
                m_Value = newValue;
                m_OnValueChanged.Invoke(newValue);
            }
        }

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }
    }
}
