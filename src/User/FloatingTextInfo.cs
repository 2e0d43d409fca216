using UnityEngine;

namespace FM.FloatingText
{
    // What a floating text shows and how it moves; the defaults are FloatingTextEffect's.
    public class FloatingTextInfo
    {
        public Color Color = Color.white;
        public float Lifetime = 1.2f;
        public float Speed = 1f;
        public float Size = 6f;
        public string Text = "";
        public Vector3 Position;
    }
}
