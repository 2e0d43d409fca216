/*
 * Shows sunAura only during sun clock phase 3. It checks the phase at Start and then on every
 * change, and OnEnable re-subscribes only after Start has run.
 */
using UnityEngine;

public class SunClockDisabler : MonoBehaviour
{
    [SerializeField]
    private GameObject sunAura;
    private bool started;

    private void Start()
    {
        Change(SunClockManager.Instance.GetSunTime());
        started = true;
        SunClockManager.Instance.OnSunTimeChange += Change;
    }

    private void OnEnable()
    {
        if (started) SunClockManager.Instance.OnSunTimeChange += Change;
    }

    private void OnDisable()
    {
        SunClockManager.Instance.OnSunTimeChange -= Change;
    }

    private void Change(int time) => sunAura.SetActive(time == 3);
}
