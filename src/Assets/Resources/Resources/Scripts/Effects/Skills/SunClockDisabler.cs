using UnityEngine;

public class SunClockDisabler : MonoBehaviour
{
    [SerializeField]
    private GameObject sunAura;

    private void Start()
    {
        Change(SunClockManager.Instance.GetSunTime());
        SunClockManager.Instance.OnSunTimeChange += Change;
    }

    private void OnDisable()
    {
        SunClockManager.Instance.OnSunTimeChange -= Change;
    }

    private void Change(int time) => sunAura.SetActive(time == 3);
}
