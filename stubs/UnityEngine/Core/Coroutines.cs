// Stand-in for Unity's coroutine scheduler: YieldInstruction, WaitForSeconds(Realtime), Coroutine, nested IEnumerators.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
        // For instructions of other libraries (a tween's completion): the coroutine waits while this is true.
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSecondsRealtime(float time) => m_Seconds = time;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Func<bool> m_Waiting;

        internal override bool KeepWaiting => !m_Done;
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static Coroutine Start(MonoBehaviour owner, string methodName)
        {
            MethodInfo m = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return Start(owner, (IEnumerator)m.Invoke(owner, null));
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null) return;
            co.m_Done = true;
            s_Running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running.Where(c => c.m_Owner == (object)owner && c.m_Root == routine).ToArray()) Stop(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.Where(c => ReferenceEquals(c.m_Owner, owner)).ToArray()) Stop(co);
        }

        internal static void Clear() => s_Running.Clear();

        // Resumes every coroutine whose wait is over (once a frame, after Update).
        internal static void Resume()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done || (co.m_Waiting != null && co.m_Waiting())) continue;
                Advance(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            co.m_Waiting = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Stop(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = WaitFor(current);
                return;
            }
        }

        private static Func<bool> WaitFor(object current)
        {
            int frame = Engine.FrameCount;
            switch (current)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.m_Seconds;
                    return () => Engine.FrameCount == frame || Time.time < until;
                case WaitForSecondsRealtime r:
                    // This stub advances Time.realtimeSinceStartup by the fixed frame step, not by
                    // the wall clock as Unity does. The wait is therefore counted in unscaled
                    // frame steps.
                    float untilReal = Time.realtimeSinceStartup + r.m_Seconds;
                    return () => Engine.FrameCount == frame || Time.realtimeSinceStartup < untilReal;
                case YieldInstruction y:
                    return () => y.KeepWaiting;
                default:
                    return () => Engine.FrameCount == frame;
            }
        }
    }
}
