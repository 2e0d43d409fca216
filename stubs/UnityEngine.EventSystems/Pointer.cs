// Stand-in for Unity's standalone input module (Unity UI): the start's pointer gestures (hover, click, drag) turned into handler events,
// the mouse moving onto the object first.
using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace UnityEngine.EventSystems
{
    internal static class Pointer
    {
        private static GameObject s_PointerEnter;
        private static readonly List<GameObject> s_Hovered = new List<GameObject>();

        /// <summary>
        /// The event data gets only its button in this stub, so position, delta and raycast keep
        /// their defaults; Unity's input module fills them from the pointer before sending events.
        /// </summary>
        private static PointerEventData NewEventData(PointerEventData.InputButton button)
            => new PointerEventData(EventSystem.current) { button = button };

        internal static void Hover(GameObject target)
        {
            MoveTo(target);
            Hover(target, NewEventData(PointerEventData.InputButton.Left));
        }

        // The mouse goes to the object's place on the screen before its pointer events, as a hand moves it there: the input
        // system sees the new position first (its pointer actions fire). A gesture always moves the mouse a little.
        private static void MoveTo(GameObject target)
        {
            if (target == null) return;
            Camera cam = Camera.main;
            Vector3 point = cam != null ? cam.WorldToScreenPoint(target.transform.position) : target.transform.position;
            point.z = 0f;
            if (point == Input.mousePosition) point.x += 1f;
            Input.mousePosition = point;
            InputActionManager.Update();
        }

        // Exits the objects no longer under the pointer and enters the new ones, as the input module does.
        private static void Hover(GameObject target, PointerEventData eventData)
        {
            if (target == null || s_PointerEnter == null)
            {
                foreach (GameObject go in s_Hovered.ToArray())
                    ExecuteEvents.Execute<IPointerExitHandler>(go, h => h.OnPointerExit(eventData));
                s_Hovered.Clear();
                if (target == null)
                {
                    s_PointerEnter = null;
                    return;
                }
            }
            if (s_PointerEnter == target) return;
            GameObject commonRoot = FindCommonRoot(s_PointerEnter, target);
            if (s_PointerEnter != null)
            {
                for (Transform t = s_PointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(eventData));
                    s_Hovered.Remove(t.gameObject);
                }
            }
            s_PointerEnter = target;
            for (Transform t = target.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(eventData));
                s_Hovered.Add(t.gameObject);
            }
        }

        private static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null) return null;
            for (Transform t1 = g1.transform; t1 != null; t1 = t1.parent)
                for (Transform t2 = g2.transform; t2 != null; t2 = t2.parent)
                    if (t1 == t2) return t1.gameObject;
            return null;
        }

        internal static void Click(GameObject target, PointerEventData.InputButton button)
        {
            PointerEventData eventData = NewEventData(button);
            MoveTo(target);
            Hover(target, eventData);
            Press(target, eventData);
            Release(target, eventData);
        }

        // Press on from, drag to to and release there; the handler of OnBeginDrag may cancel the drag by clearing pointerDrag.
        internal static void Drag(GameObject from, GameObject to, PointerEventData.InputButton button)
        {
            PointerEventData eventData = NewEventData(button);
            MoveTo(from);
            Hover(from, eventData);
            Press(from, eventData);
            // The drag begins straight after the press here, with no drag threshold; Unity's
            // module sends OnBeginDrag only once the pointer has moved past the event system's
            // threshold, 10 pixels by default.
            eventData.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(from);
            if (eventData.pointerDrag != null)
            {
                GameObject dragged = eventData.pointerDrag;
                ExecuteEvents.Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(eventData));
                eventData.dragging = true;
            }
            if (eventData.pointerDrag != null)
            {
                // Dragging cancels the press of another object.
                if (eventData.pointerPress != eventData.pointerDrag)
                {
                    ExecuteEvents.Execute<IPointerUpHandler>(eventData.pointerPress, h => h.OnPointerUp(eventData));
                    eventData.eligibleForClick = false;
                    eventData.pointerPress = null;
                }
                // OnDrag runs once here, on the starting object before the move to the target;
                // Unity's module sends it on every pointer move while dragging, including the last
                // one before release.
                ExecuteEvents.Execute<IDragHandler>(eventData.pointerDrag, h => h.OnDrag(eventData));
            }
            MoveTo(to);
            Hover(to, eventData);
            Release(to, eventData);
        }

        // A button held down on the hovered object (the start's `hold Mouse0`), until Up.
        private static PointerEventData s_Held;

        internal static void Down(PointerEventData.InputButton button)
        {
            // With nothing hovered this stub ignores the press entirely, leaving the button up and
            // the selection as it was; Unity's module still handles the press and clears the
            // selection when it lands on nothing.
            if (s_PointerEnter == null || s_Held != null) return;
            s_Held = NewEventData(button);
            Press(s_PointerEnter, s_Held);
        }

        internal static void Up()
        {
            if (s_Held == null) return;
            PointerEventData eventData = s_Held;
            s_Held = null;
            Release(s_PointerEnter, eventData);
        }

        private static void Press(GameObject target, PointerEventData eventData)
        {
            Input.SetButton(KeyCode.Mouse0 + (int)eventData.button, true);
            eventData.eligibleForClick = true;
            eventData.dragging = false;
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != eventSystem.currentSelectedGameObject)
                eventSystem.SetSelectedGameObject(null, eventData);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(eventData));
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            eventData.pointerPress = pressed != null ? pressed : click;
            eventData.pointerClick = click;
        }

        private static void Release(GameObject target, PointerEventData eventData)
        {
            Input.SetButton(KeyCode.Mouse0 + (int)eventData.button, false);
            ExecuteEvents.Execute<IPointerUpHandler>(eventData.pointerPress, h => h.OnPointerUp(eventData));
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (eventData.pointerClick != null && eventData.pointerClick == click && eventData.eligibleForClick)
                ExecuteEvents.Execute<IPointerClickHandler>(click, h => h.OnPointerClick(eventData));
            if (eventData.pointerDrag != null && eventData.dragging)
                ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, h => h.OnDrop(eventData));
            eventData.pointerPress = null;
            eventData.pointerClick = null;
            eventData.eligibleForClick = false;
            if (eventData.pointerDrag != null && eventData.dragging)
                ExecuteEvents.Execute<IEndDragHandler>(eventData.pointerDrag, h => h.OnEndDrag(eventData));
            eventData.pointerDrag = null;
            eventData.dragging = false;
        }

        // Forgets the hovered objects and event systems of a previous run.
        internal static void Reset()
        {
            s_PointerEnter = null;
            s_Held = null;
            s_Hovered.Clear();
            EventSystem.Reset();
        }
    }
}
