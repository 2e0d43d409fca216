// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, Rigidbody2D, Physics2D, ContactFilter2D):
// bodies move by their velocity, overlaps are found between circles and boxes, triggers send their messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // Shape as the scene sets it: a circle of this radius (before scale) around the offset.
        internal float radius = 0.5f;
        internal Vector2 offset;

        internal Vector2 Center => (Vector2)transform.position + offset;

        internal virtual Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Vector2(r, r);
            }
        }

        internal virtual bool IsBox => false;

        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal bool Overlaps(Collider2D other)
        {
            if (!IsBox && !other.IsBox)
                return Vector2.Distance(Center, other.Center) <= HalfExtents.x + other.HalfExtents.x;
            if (IsBox && other.IsBox)
                return Mathf.Abs(Center.x - other.Center.x) <= HalfExtents.x + other.HalfExtents.x
                       && Mathf.Abs(Center.y - other.Center.y) <= HalfExtents.y + other.HalfExtents.y;
            Collider2D box = IsBox ? this : other, circle = IsBox ? other : this;
            return CircleTouchesBox(circle.Center, circle.HalfExtents.x, box.Center, box.HalfExtents);
        }

        internal static bool CircleTouchesBox(Vector2 c, float r, Vector2 boxCenter, Vector2 half)
        {
            float dx = Mathf.Max(Mathf.Abs(c.x - boxCenter.x) - half.x, 0f);
            float dy = Mathf.Max(Mathf.Abs(c.y - boxCenter.y) - half.y, 0f);
            return dx * dx + dy * dy <= r * r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        internal Vector2 size = Vector2.one;

        internal override Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            }
        }

        internal override bool IsBox => true;
    }

    public enum RigidbodyType2D
    {
        Dynamic, Kinematic, Static
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float angularVelocity { get; set; }

        public float mass { get; set; } = 1f;

        public RigidbodyType2D bodyType { get; set; }

        public void AddForce(Vector2 force)
        {
            // The force becomes velocity at once here, as one fixed step's worth; Unity applies it
            // during the next physics step.
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public struct ContactFilter2D
    {
        public ContactFilter2D NoFilter() => this;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() => s_Touching.Clear();

        private static Collider2D[] Active() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
            => Active().Where(c => c.IsBox ? Collider2D.CircleTouchesBox(point, radius, c.Center, c.HalfExtents)
                : Vector2.Distance(point, c.Center) <= radius + c.HalfExtents.x).ToArray();

        /// <summary>
        /// The filter is ignored here and every other enabled collider is tested; Unity applies the
        /// filter's layer, depth and trigger settings.
        /// </summary>
        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Active().Where(c => c != collider && c.Overlaps(collider)));
            return results.Count;
        }

        // Moves the bodies by their velocity, then sends OnTriggerEnter2D / OnTriggerStay2D for trigger overlaps.
        internal static void Simulate(float dt)
        {
            // No gravity, drag or collision response here: bodies move only by their set velocity,
            // and colliders that are not triggers pass through each other.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Static) continue;
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.angularVelocity != 0f) body.transform.Rotate(new Vector3(0f, 0f, body.angularVelocity * dt));
            }
            Collider2D[] colliders = Active();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                touching.Add((a, b));
            }
            // A pair that stops touching gets no OnTriggerExit2D here, unlike Unity, which sends
            // it when the overlap ends.
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                string message = s_Touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                SendTrigger(a, b, message);
                SendTrigger(b, a, message);
            }
            s_Touching = touching;
        }

        private static void SendTrigger(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in self.GetComponents<MonoBehaviour>())
                if (mb.m_Awoken) Engine.Send(mb, message, other);
        }
    }
}
