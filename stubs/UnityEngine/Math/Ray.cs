// Stand-in for UnityEngine.Ray (Unity engine maths): an origin and a normalized direction.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 origin;
        private Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }
}
