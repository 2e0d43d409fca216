// Stand-in for UnityEngine.Ray2D (Unity engine maths): an origin and a normalized direction in 2D.
namespace UnityEngine
{
    public struct Ray2D
    {
        private Vector2 origin;
        private Vector2 direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector2 GetPoint(float distance) => origin + direction * distance;
    }
}
