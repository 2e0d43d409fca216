// Stand-in for UnityEngine.Camera, Canvas, CanvasGroup and RectTransformUtility (Unity engine): an orthographic
// camera that maps screen, viewport and world points; canvases that hold their settings. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal float orthographicSize = 5f;
        /// <summary>
        /// The pixel size is fixed at 1920 by 1080 here; Unity takes a camera's pixel size from the
        /// screen or its render target.
        /// </summary>
        internal int pixelWidth = 1920;

        public int pixelHeight { get; internal set; } = 1080;

        public int scaledPixelHeight => pixelHeight;

        public float nearClipPlane { get; internal set; } = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                    if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        private Vector2 HalfSize => new Vector2(orthographicSize * pixelWidth / pixelHeight, orthographicSize);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x * 2f - 1f) * HalfSize.x, c.y + (position.y * 2f - 1f) * HalfSize.y, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / HalfSize.x / 2f + 0.5f, (position.y - c.y) / HalfSize.y / 2f + 0.5f, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
            => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public Camera worldCamera { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            // This always gives true here; Unity gives false when the ray from the screen point
            // misses the rectangle's plane.
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
