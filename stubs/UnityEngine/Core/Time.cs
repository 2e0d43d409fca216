// Stand-in for UnityEngine.Time (Unity engine): a fixed frame step, scaled by timeScale, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        // Set by the game's pause and slow-motion helpers.
        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = Mathf.Max(0f, value);
        }

        internal static float realtimeSinceStartup { get; private set; }

        internal static float fixedDeltaTime => deltaTime;

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * s_TimeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            s_TimeScale = 1f;
        }
    }
}
