// Stand-in for Unity's rendering components and assets (Renderer, SpriteRenderer, LineRenderer, TrailRenderer,
// SpriteMask, Material, Shader, Sprite, TextAsset, Gizmos, Cursor, QualitySettings): they hold their values and
// draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// Material(null) takes the blank branch of the constructor below, so each renderer starts
        /// with its own material that has no name and no float values.
        /// </summary>
        public Material material { get; set; } = new Material((Material)null);

        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }

        public bool flipY { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        internal Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get => m_Positions.Length;
            set => System.Array.Resize(ref m_Positions, value);
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public bool autodestruct { get; set; }

        public float time { get; set; } = 5f;
    }

    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        /// <summary>
        /// Only the name and the float values are copied here. Unity's copy constructor also copies
        /// the shader and all other properties.
        /// </summary>
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            foreach (var pair in source.m_Floats) m_Floats[pair.Key] = pair.Value;
        }

        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetFloat(string name, float value) => m_Floats[name] = value;

        public void SetInt(string name, int value) => m_Floats[name] = value;

        public void SetInt(int nameID, int value) => m_Floats[Shader.NameOf(nameID)] = value;
    }

    public sealed class Shader : Object
    {
        private static readonly List<string> s_Names = new List<string>();

        /// <summary>
        /// IDs here are list indices in the order names first arrive: 0 for the first name, 1 for
        /// the next. NameOf turns an ID that was never handed out into its digits.
        /// </summary>
        public static int PropertyToID(string name)
        {
            int id = s_Names.IndexOf(name);
            if (id >= 0) return id;
            s_Names.Add(name);
            return s_Names.Count - 1;
        }

        internal static string NameOf(int id) => id >= 0 && id < s_Names.Count ? s_Names[id] : id.ToString();
    }

    // Art is not shipped: a sprite is a blank placeholder that keeps its name.
    public sealed class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// This and the two methods below draw nothing in this stub. Unity draws these shapes in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum CursorLockMode
    {
        None, Locked, Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
