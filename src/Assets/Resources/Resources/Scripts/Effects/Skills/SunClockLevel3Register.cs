/*
 * Registers with the sun clock manager on Start and unregisters on destruction, so the manager can
 * create or remove its tips panel.
 */
using UnityEngine;

public class SunClockLevel3Register : MonoBehaviour
{
    private void Start()
    {
        SunClockManager.Instance.RegisterLevel3(this, true);
    }

    private void OnDestroy()
    {
        SunClockManager.Instance.RegisterLevel3(this, false);
    }
}
