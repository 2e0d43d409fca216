/*
 * Extension and coroutine helpers: random pick, clamped indexing, empty and last checks for lists,
 * component lookup that falls back to parents and children, and delayed action invokers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public static class WickedExtensions
{
    /// <summary>
    /// Throws on null; a List is used as is, while other sequences are copied. An empty list gives
    /// default; otherwise the index is uniform, because the int Range excludes its upper bound.
    /// </summary>
    public static T Random<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
            throw new ArgumentNullException(nameof(enumerable));
        var list = enumerable as List<T> ?? enumerable.ToList();

        return list.IsEmpty() ? default : list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Throws ArgumentNullException for null and for empty input. The index is clamped into range:
    /// with 3 items, 5 gives item 2 and -1 gives item 0.
    /// </summary>
    public static T SafeIndex<T>(this IEnumerable<T> enumerable, int index)
    {
        if (enumerable == null || enumerable.Count() == 0)
            throw new ArgumentNullException(nameof(enumerable));
        var list = enumerable as IList<T> ?? enumerable.ToList();

        var calculatedIndex = Mathf.Min(enumerable.Count() - 1, index > 0 ? index : 0);
        return list[calculatedIndex];
    }

    public static bool IsEmpty<T>(this List<T> enumerable)
    {
        return enumerable.Count == 0;
    }

    /// <summary>
    /// Returns default for an empty list; otherwise returns the final element.
    /// </summary>
    public static T Last<T>(this List<T> enumerable)
    {
        return enumerable.IsEmpty() ? default : enumerable.ToList()[enumerable.Count() - 1];
    }

    /// <summary>
    /// Looks on the object first, then on it and its parents, then on it and its children.
    /// </summary>
    public static T GetComponentPlugged<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        if (!component || component.Equals(null))
            component = gameObject.GetComponentInParent<T>() ?? gameObject.GetComponentInChildren<T>();

        return component;
    }

    public static T GetComponentPlugged<T>(this Component component) where T : Component => component.gameObject.GetComponentPlugged<T>();

    /// <summary>
    /// Waits the given number of frames, then invokes action; frames of 0 or less invokes it at the
    /// first step.
    /// </summary>
    public static IEnumerator Wait1Frame(Action action, int frames = 1)
    {
        for(var i = 0; i < frames; i++)
        {
            yield return null;
        }
        action.Invoke();
    }

    /// <summary>
    /// Invokes action once, after time seconds of scaled time.
    /// </summary>
    public static IEnumerator WaitXSeconds(Action action, float time = 1f)
    {
        yield return new WaitForSeconds(time);
        action.Invoke();
    }
}
