// Stand-in for UnityEngine.Quaternion (Unity engine maths), with Unity's formulas: left-handed, Euler order Z, X, Y.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Quaternion, whose == compares by dot product within an epsilon, this stub
    /// defines no ==, != or Equals, so only the default struct Equals applies and it compares the
    /// four fields exactly; it also has no normalization, Slerp, LookRotation or Dot.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        /// <summary>
        /// Internal here, while Unity's four-float constructor is public, so code outside this
        /// assembly cannot call it, though it can still set the public fields.
        /// </summary>
        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 eulerAngles
        {
            get => MakePositive(ToEulerRad(this) * Mathf.Rad2Deg);
            set => this = Euler(value);
        }

        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));

        public static Quaternion Euler(Vector3 euler)
        {
            Vector3 half = euler * (Mathf.Deg2Rad * 0.5f);
            Quaternion qx = new Quaternion(MathF.Sin(half.x), 0f, 0f, MathF.Cos(half.x));
            Quaternion qy = new Quaternion(0f, MathF.Sin(half.y), 0f, MathF.Cos(half.y));
            Quaternion qz = new Quaternion(0f, 0f, MathF.Sin(half.z), MathF.Cos(half.z));
            return qy * qx * qz;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag <= 0.000001f)
                return identity;
            float halfAngle = angle * Mathf.Deg2Rad * 0.5f;
            float s = MathF.Sin(halfAngle) / mag;
            return new Quaternion(s * axis.x, s * axis.y, s * axis.z, MathF.Cos(halfAngle));
        }

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2f;
            float y = rotation.y * 2f;
            float z = rotation.z * 2f;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        // Rotation matrix of Y * X * Z read back into angles (Unity's MatrixToEuler, in radians).
        private static Vector3 ToEulerRad(Quaternion q)
        {
            float m01 = 2f * (q.x * q.y - q.w * q.z);
            float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
            float m12 = 2f * (q.y * q.z - q.w * q.x);
            if (m12 >= 0.999f)
                return new Vector3(-Mathf.PI * 0.5f, MathF.Atan2(-m01, m00), 0f);
            if (m12 <= -0.999f)
                return new Vector3(Mathf.PI * 0.5f, MathF.Atan2(m01, m00), 0f);
            float m02 = 2f * (q.x * q.z + q.w * q.y);
            float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
            float m10 = 2f * (q.x * q.y + q.w * q.z);
            float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
            return new Vector3(MathF.Asin(-m12), MathF.Atan2(m02, m22), MathF.Atan2(m10, m11));
        }

        private static Vector3 MakePositive(Vector3 euler)
        {
            float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            float positiveFlip = 360f + negativeFlip;
            if (euler.x < negativeFlip) euler.x += 360f;
            else if (euler.x > positiveFlip) euler.x -= 360f;
            if (euler.y < negativeFlip) euler.y += 360f;
            else if (euler.y > positiveFlip) euler.y -= 360f;
            if (euler.z < negativeFlip) euler.z += 360f;
            else if (euler.z > positiveFlip) euler.z -= 360f;
            return euler;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2}, {3})", x.ToString("F5", CultureInfo.InvariantCulture), y.ToString("F5", CultureInfo.InvariantCulture),
                z.ToString("F5", CultureInfo.InvariantCulture), w.ToString("F5", CultureInfo.InvariantCulture));
        }
    }
}
