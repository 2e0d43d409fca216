// Stand-in for UnityEngine.Object (Unity engine): names, the destroyed-is-null rule, Instantiate, Destroy, Find.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;
        internal bool m_PendingDestroy;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, true, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Cloner.Clone(original, null, false, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Cloner.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            // There is no check for assets: a prefab passed here is queued and destroyed like a
            // scene object, whereas Unity refuses to destroy an asset and logs an error.
            if (t > 0f) Engine.DestroyLater(obj, Time.time + t);
            else Engine.MarkForDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = Scene.DontDestroyOnLoad;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            // Only GameObjects and their components are searched, so a loaded ScriptableObject is
            // never found here, unlike Unity.
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) found.Add(t);
            }
            return found.ToArray();
        }
    }
}
