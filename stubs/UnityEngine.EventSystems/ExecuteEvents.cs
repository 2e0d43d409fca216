// Stand-in for UnityEngine.EventSystems.ExecuteEvents (Unity UI): sends an event to the handlers of an object or of its nearest handling parent.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    internal static class ExecuteEvents
    {
        // Calls every active, enabled component of go that implements T; true if there was one.
        internal static bool Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return false;
            T[] handlers = go.m_Components
                .Where(c => c is T && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                .Cast<T>().ToArray();
            foreach (T handler in handlers)
            {
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
            return handlers.Length > 0;
        }

        // Sends the event to the first object, from root up through its parents, that handles it; returns that object.
        internal static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> call) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, call)) return t.gameObject;
            return null;
        }

        // The first object, from root up through its parents, that would handle T.
        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                GameObject go = t.gameObject;
                if (go.activeInHierarchy && go.m_Components.Any(c => c is T && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)))
                    return go;
            }
            return null;
        }
    }
}
