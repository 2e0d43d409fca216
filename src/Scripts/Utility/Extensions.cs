using UnityEngine;

namespace Utility
{
    public static class Extensions
    {
        // The unit vector pointing from one position to another.
        public static Vector3 DirectionTo(Vector3 from, Vector3 to)
        {
            return (to - from).normalized;
        }
    }
}
