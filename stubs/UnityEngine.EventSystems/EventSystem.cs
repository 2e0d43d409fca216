// Stand-in for UnityEngine.EventSystems.UIBehaviour and EventSystem (Unity UI): the current event system and the selected object,
// with the input module's keyboard and stick part: the navigation keys move the selection, Enter submits it.
using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        // The last enabled event system.
        public static EventSystem current { get; internal set; }

        internal GameObject currentSelectedGameObject => m_CurrentSelected;

        public bool alreadySelecting => m_SelectionGuard;

        private void OnEnable()
        {
            s_EventSystems.Add(this);
            current = this;
        }

        private void OnDisable()
        {
            s_EventSystems.Remove(this);
            current = s_EventSystems.Count > 0 ? s_EventSystems[s_EventSystems.Count - 1] : null;
        }

        // The input module's defaults: a held direction moves again after 0.5 s, then every 0.1 s; a stick counts past 0.6.
        private const float MoveRepeatDelay = 0.5f;
        private const float MoveRepeatRate = 0.1f;
        private const float MoveDeadzone = 0.6f;
        private MoveDirection m_LastMove = MoveDirection.None;
        private float m_NextMoveTime;

        // As the input module does each frame: a move event to the selected object when a direction is pressed (or held
        // long enough), a submit event when Enter goes down.
        private void Update()
        {
            if (current != this) return;
            MoveDirection direction = NavigationDirection();
            if (direction == MoveDirection.None) m_LastMove = MoveDirection.None;
            else if (direction != m_LastMove || Time.realtimeSinceStartup >= m_NextMoveTime)
            {
                m_NextMoveTime = Time.realtimeSinceStartup + (direction != m_LastMove ? MoveRepeatDelay : MoveRepeatRate);
                m_LastMove = direction;
                ExecuteEvents.Execute<IMoveHandler>(m_CurrentSelected, h => h.OnMove(direction, new BaseEventData(this)));
            }
            if (Input.GetKeyDown(KeyCode.Return))
                ExecuteEvents.Execute<ISubmitHandler>(m_CurrentSelected, h => h.OnSubmit(new BaseEventData(this)));
        }

        // The UI's navigation: W A S D, the arrow keys and the left stick.
        private static MoveDirection NavigationDirection()
        {
            Vector2 move = new Vector2(Key(KeyCode.D) + Key(KeyCode.RightArrow) - Key(KeyCode.A) - Key(KeyCode.LeftArrow),
                Key(KeyCode.W) + Key(KeyCode.UpArrow) - Key(KeyCode.S) - Key(KeyCode.DownArrow));
            if (move == Vector2.zero) move = Gamepad.LeftStick;
            if (move.magnitude < MoveDeadzone) return MoveDirection.None;
            if (Mathf.Abs(move.x) > Mathf.Abs(move.y)) return move.x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return move.y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }

        private static float Key(KeyCode key) => Input.GetKey(key) ? 1f : 0f;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        internal void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            ExecuteEvents.Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(pointer));
            m_CurrentSelected = selected;
            ExecuteEvents.Execute<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(pointer));
            m_SelectionGuard = false;
        }

        // Forgets the event systems of a previous run.
        internal static void Reset()
        {
            s_EventSystems.Clear();
            current = null;
        }
    }
}
