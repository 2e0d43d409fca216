// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime listeners and
// persistent calls (the calls a scene wires in the inspector: a target object, a method name and an argument;
// they are serialized, so a clone's calls point at the clone's objects).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public bool m_HasArgument;
        public string m_StringArgument;
        public float m_FloatArgument;
        public int m_IntArgument;
        public bool m_BoolArgument;
        public Object m_ObjectArgument;

        // Calls the method; a dynamic call (no argument of its own) passes the event's arguments on.
        internal void Invoke(object[] eventArgs)
        {
            if (!m_Target) return;
            MethodInfo[] candidates = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == m_MethodName).ToArray();
            object[] args = m_HasArgument ? new[] { Argument(candidates) } : eventArgs;
            MethodInfo method = candidates.FirstOrDefault(m => m.GetParameters().Length == args.Length);
            if (method == null) throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
            try
            {
                method.Invoke(method.IsStatic ? null : m_Target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogException(e.InnerException);
            }
        }

        private object Argument(MethodInfo[] candidates)
        {
            Type type = candidates.Select(m => m.GetParameters()).FirstOrDefault(p => p.Length == 1)?[0].ParameterType;
            if (type == typeof(string)) return m_StringArgument;
            if (type == typeof(float)) return m_FloatArgument;
            if (type == typeof(int)) return m_IntArgument;
            if (type == typeof(bool)) return m_BoolArgument;
            return m_ObjectArgument;
        }
    }

    [Serializable]
    public class UnityEventBase
    {
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // A call wired in the scene: the method by name on the target, with an argument or none.
        internal void AddPersistentListener(Object target, string methodName, object argument = null, bool hasArgument = false)
        {
            var call = new PersistentCall { m_Target = target, m_MethodName = methodName, m_HasArgument = hasArgument || argument != null };
            switch (argument)
            {
                case string s: call.m_StringArgument = s; break;
                case float f: call.m_FloatArgument = f; break;
                case int i: call.m_IntArgument = i; break;
                case bool b: call.m_BoolArgument = b; break;
                case Object o: call.m_ObjectArgument = o; break;
            }
            m_PersistentCalls.Add(call);
        }

        internal void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Calls.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);

        internal void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }
}
