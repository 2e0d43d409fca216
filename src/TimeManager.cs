using UnityEngine;

namespace Chronos
{
    public static class TimeManager
    {
        // Back to normal speed, e.g. after a slow motion, when a level ends or a scene loads.
        public static void ResetTimeScale()
        {
            Time.timeScale = 1f;
        }
    }
}
