using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the foreground art of the current zone: one object per ZoneId, in the enum's order.
/// </summary>
public class SetForegroundZone : MonoBehaviour
{
    public static SetForegroundZone Instance;

    [SerializeField] private List<GameObject> zoneForegrounds = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SetForeground(MapGlobalInfo.zone);
    }

    public void SetForeground(ZoneId zoneId)
    {
        for (int i = 0; i < zoneForegrounds.Count; i++)
        {
            if (zoneForegrounds[i])
                zoneForegrounds[i].SetActive(i == (int)zoneId);
        }
    }
}
