using DG.Tweening;
using UnityEngine;

namespace BRAVETOR.Utilities
{
    /// <summary>
    /// Game-wide helpers: pause and slow motion through Time.timeScale, camera shake, and camera viewport checks.
    /// </summary>
    public static class HelperExtras
    {
        // Camera shake profile: jolts per second at frequency 1, and world units of offset at amplitude 1.
        private const float ShakeJoltsPerSecond = 20f;
        private const float ShakeUnit = 0.1f;

        private static Sequence slowSequence;
        private static Sequence shakeSequence;

        public static bool GameIsPaused { get; private set; }

        public static void Pause()
        {
            GameIsPaused = true;
            Time.timeScale = 0f;
        }

        public static void Unpause()
        {
            GameIsPaused = false;
            Time.timeScale = 1f;
        }

        // Runs the game at timeScale for duration real seconds.
        public static void Slow(float timeScale, float duration)
        {
            slowSequence?.Kill();
            if (!GameIsPaused)
                Time.timeScale = timeScale;
            slowSequence = DOTween.Sequence()
                .AppendInterval(duration)
                .AppendCallback(() =>
                {
                    if (!GameIsPaused)
                        Time.timeScale = 1f;
                })
                .SetUpdate(true);
        }

        // Shakes the main camera around where it stands, fading out over duration; off when the player turned
        // the screenshake option off.
        public static void Shake(float amplitude = 1f, float frequency = 1f, float duration = .2f)
        {
            if (GlobalOptions.Instance && !GlobalOptions.Instance.screenshake)
                return;

            shakeSequence?.Kill(true);
            Transform cameraTransform = Camera.main.transform;
            Vector3 origin = cameraTransform.position;
            int jolts = Mathf.Max(1, Mathf.RoundToInt(duration * frequency * ShakeJoltsPerSecond));
            float joltDuration = duration / (jolts + 1);

            shakeSequence = DOTween.Sequence();
            for (int i = 0; i < jolts; i++)
            {
                float strength = amplitude * ShakeUnit * (1f - (float)i / jolts);
                shakeSequence.Append(cameraTransform.DOMove(origin + (Vector3)(Random.insideUnitCircle * strength), joltDuration));
            }
            shakeSequence.Append(cameraTransform.DOMove(origin, joltDuration));
        }

        // The point at angle degrees on the unit circle.
        public static Vector3 GetNormalizedCircularPosition(float angle)
        {
            float radians = angle * Mathf.Deg2Rad;
            return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
        }

        public static bool IsInsideCameraViewport(this Vector3 position)
        {
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(position);
            return viewportPoint.x >= 0f && viewportPoint.x <= 1f && viewportPoint.y >= 0f && viewportPoint.y <= 1f;
        }

        public static bool IsInsideCameraViewport(this Vector2 position)
        {
            return ((Vector3)position).IsInsideCameraViewport();
        }
    }
}
