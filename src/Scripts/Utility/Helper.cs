using UnityEngine;

namespace Utility
{
    public static class Helper
    {
        // The direction's angle in degrees, counter-clockwise from the right, in 0..360.
        public static float GetAngleFromVector(Vector3 direction)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            if (angle < 0f)
                angle += 360f;
            return angle;
        }

        // The mouse pointer's position in the world, on the z = 0 plane.
        public static Vector3 GetMouseWorldPosition()
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0f;
            return position;
        }

        // RRGGBB, as rich text's <color=#...> takes it.
        public static string ToHexString(Color color)
        {
            return ColorUtility.ToHtmlStringRGB(color);
        }
    }
}
