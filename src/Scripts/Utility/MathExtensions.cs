using System;
using UnityEngine;

// Extension methods in the global namespace, so every script reaches them without importing a project namespace.
public static class MathExtensions
{
    public static Vector3 DirectionTo(this Vector3 from, Vector3 to)
    {
        return Utility.Extensions.DirectionTo(from, to);
    }

    // Equal within float precision, as Mathf.Approximately tells; with no other value, whether it is zero.
    public static bool AlmostEquals(this float value, float other = 0f)
    {
        return Math.Abs(other - value) < Math.Max(1E-06f * Math.Max(Math.Abs(value), Math.Abs(other)), float.Epsilon * 8f);
    }
}
