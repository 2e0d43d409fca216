// Stand-in for UnityEngine.EventSystems.UIBehaviour and EventSystem (Unity UI): the current event system and the selected object.
using System.Collections.Generic;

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
