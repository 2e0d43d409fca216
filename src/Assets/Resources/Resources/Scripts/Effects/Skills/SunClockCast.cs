/*
 * Casts one of four skills whenever the sun clock phase changes: 0 dawn, 1 neutral dawn, 2 night,
 * and any other value neutral night. An unassigned skill is skipped, and the cooldown each skill
 * reports is discarded.
 */
using UnityEngine;

public class SunClockCast : MonoBehaviour
{
    [SerializeField]
    private BaseSkill dawnSkill;
    [SerializeField]
    private BaseSkill neutralDawnSkill;
    [SerializeField]
    private BaseSkill nightSkill;
    [SerializeField]
    private BaseSkill neutralNightSkill;

    private SunClockManager sunCLock;
    private bool started;

    private void Start()
    {
        sunCLock = SunClockManager.Instance;
        started = true;
        sunCLock.OnSunTimeChange += SunCast;
    }

    private void OnEnable()
    {
        // Start makes the first subscription and caches the manager. OnEnable re-subscribes only
        // after Start has run, which avoids a double subscription on the first enable.
        if (started) sunCLock.OnSunTimeChange += SunCast;
    }

    private void OnDisable()
    {
        sunCLock.OnSunTimeChange -= SunCast;
    }

    private void SunCast(int sunTime)
    {
        switch (sunTime)
        {
            case 0:
                dawnSkill?.TrySkill(out _);
                break;
            case 1:
                neutralDawnSkill?.TrySkill(out _); 
                break;
            case 2:
                nightSkill?.TrySkill(out _); 
                break;
            default:
                neutralNightSkill?.TrySkill(out _); 
                break;
        }
    }
}
