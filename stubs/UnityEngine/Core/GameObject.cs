// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags, layers, scene membership.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal Scene m_Scene;
        internal string m_Tag = "Untagged";
        internal readonly int m_Order;

        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Order = Engine.Register(this);
            m_Transform = new Transform();
            m_Transform.Attach(this);
            m_Components.Add(m_Transform);
            foreach (Type t in components) AddComponent(t);
            Engine.Created(this);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

        public Scene scene => m_Transform.root.gameObject.m_Scene;

        internal bool IsAsset => m_Transform.root.gameObject.m_IsAsset;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag not
        /// defined in the Tag Manager is set.
        /// </summary>
        internal string tag { get => m_Tag; set => m_Tag = value; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (!wasActive && activeInHierarchy) Engine.Activate(this);
            else if (wasActive && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type, bool withRequired = true)
        {
            if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
            {
                var rect = new RectTransform();
                rect.Attach(this);
                m_Transform.ReplaceWith(rect);
                m_Components[0] = rect;
                m_Transform = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            m_Components.Add(c);
            if (withRequired)
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            Engine.ComponentAdded(c);
            return c;
        }

        internal Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        // The object searched is always included, whether active or not; below it, only active children unless asked.
        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (includeInactive || child.gameObject.activeSelf)
                    foreach (GameObject go in child.gameObject.SelfAndDescendants(includeInactive))
                        yield return go;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => SelfAndDescendants(includeInactive).SelectMany(go => go.m_Components.Where(c => !c.m_Destroyed).OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, whereas Unity's GetComponentInParent without
            // includeInactive returns only components on active GameObjects.
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => Engine.LiveObjects().Where(go => go.m_Tag == tag && go.activeInHierarchy).ToArray();
    }
}
