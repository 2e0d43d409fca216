// Stand-in for Unity's Instantiate: clones a hierarchy (or a ScriptableObject) the way the engine serializes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static T Clone<T>(T original, Transform parent, bool hasParent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject)
            {
                // The new instance gets no Awake or OnEnable message here, unlike Unity, which
                // calls both on a ScriptableObject it instantiates.
                var so = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, so, new Dictionary<object, object>());
                so.name = original.name + "(Clone)";
                return (T)so;
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject, a component or a ScriptableObject can be cloned in this stub; any
            // other Object, such as a Material, throws here, whereas Unity's Instantiate clones
            // it.
            if (source == null) throw new ArgumentException($"Instantiate of {original.GetType().Name} is not supported.");

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (Engine.Deferred())
            {
                clone = CreateShells(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                CopyTransform(source.transform, clone.transform);
                clone.name = source.name + "(Clone)";
                clone.m_ActiveSelf = source.m_ActiveSelf;
                if (hasParent && parent != null)
                {
                    clone.transform.m_Parent = parent;
                    parent.m_Children.Add(clone.transform);
                    if (position.HasValue)
                    {
                        clone.transform.position = position.Value;
                        clone.transform.rotation = rotation.Value;
                    }
                }
                else
                {
                    clone.transform.m_LocalPosition = position ?? source.transform.position;
                    clone.transform.m_LocalRotation = rotation ?? source.transform.rotation;
                }
            }
            if (original is GameObject) return (T)(object)clone;
            return (T)map[original];
        }

        // Creates the clone's objects and components (fields still unset) and records which clone is whose.
        private static GameObject CreateShells(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer };
            go.m_Tag = source.m_Tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy = c is Transform ? (c is RectTransform ? go.AddComponent(typeof(RectTransform)) : go.transform)
                    : go.AddComponent(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CreateShells(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
                CopyTransform(child, childCopy.transform);
            }
            return go;
        }

        private static void CopyTransform(Transform from, Transform to)
        {
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.pivot = rf.pivot;
            }
        }

        // The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // The stand-ins' own components keep their state in private fields: all of it is theirs to copy.
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        list.Add(f);
            }
            return s_Fields[type] = list.ToArray();
        }

        // What Unity's deserialization guarantees for a scene's or prefab's objects: a serialized string, list,
        // array or [Serializable] class of the game's scripts is never null.
        internal static void FillDefaults(object target, int depth = 0)
        {
            // Filling stops once depth passes 7, which is shallower than Unity's serializer, whose
            // nesting limit is ten levels.
            if (target.GetType().Assembly == typeof(Object).Assembly || depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type type = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string)) value = "";
                    else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType) value = Activator.CreateInstance(type);
                    else if (!typeof(Object).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        value = Activator.CreateInstance(type, true);
                    f.SetValue(target, value);
                }
                if (value != null && !type.IsValueType && !(value is Object) && !(value is string) && !(value is IEnumerable))
                    FillDefaults(value, depth + 1);
            }
        }

        internal static void FillDefaults(GameObject go)
        {
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour) FillDefaults(c);
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as a List of Lists or a jagged array count as serialized
            // here and get copied, though Unity does not serialize them.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsValueType && SerializedFields(type).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)) return value;
            // A boxed struct read from a field is already a copy; a [Serializable] class gets a new instance.
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
