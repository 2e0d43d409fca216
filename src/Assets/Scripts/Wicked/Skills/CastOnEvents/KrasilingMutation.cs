/*
 * At Start, enables one region object chosen by the combat zone. Forest, Frost, Deep and Koiland
 * map to indices 0 to 3, and every other zone, including Dreek, uses index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class KrasilingMutation : MonoBehaviour
{
    [SerializeField] private List<GameObject> regionPacks = new();

    private void Start()
    {
        var zone = CombatManager.Instance.Zone.zoneId;

        switch (zone)
        {
            case ZoneId.Forest:
                regionPacks.SafeIndex(0).SetActive(true);
                break;
            case ZoneId.Frost:
                regionPacks.SafeIndex(1).SetActive(true);
                break;
            case ZoneId.Deep:
                regionPacks.SafeIndex(2).SetActive(true);
                break;
            case ZoneId.Koiland:
                regionPacks.SafeIndex(3).SetActive(true);
                break;
            default:
                regionPacks.SafeIndex(0).SetActive(true);
                break;
        }
    }
}
