/*
 * Rotates this object once around z per sun clock cycle, by 360 degrees times cycle progress. For
 * example, progress 0.5 gives 180 degrees.
 */
using UnityEngine;

public class SunClockVisual : MonoBehaviour
{
    private SunClockManager sunClock;

    private void Start()
    {
        sunClock = SunClockManager.Instance;
    }

    private void Update()
    {
        transform.rotation = Quaternion.Euler(0, 0, 360 * sunClock.GetCycleProgress());
    }
}
