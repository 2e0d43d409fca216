// Stand-in for UnityEngine.Random (Unity engine maths): one seedable generator, seeded 0 so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Starts from seed 0 in every run and uses .NET's System.Random, unlike Unity, which seeds
        /// itself anew at each start and has its own generator, so seeds give other numbers.
        /// </summary>
        private static System.Random generator = new System.Random(0);

        internal static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // 0..1, both ends included, as Unity's.
        public static float value => generator.Next(0x800000) / (float)0x7FFFFF;

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return (1f - t) * minInclusive + t * maxInclusive;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + generator.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - generator.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float radius = (float)Math.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = value * 2f * Mathf.PI;
                float ring = (float)Math.Sqrt(1f - z * z);
                float radius = (float)Math.Cbrt(value);
                return new Vector3(Mathf.Cos(angle) * ring, Mathf.Sin(angle) * ring, z) * radius;
            }
        }
    }
}
