/*
 * Shows icon i only when i is among MythicData's active deities, refreshing on Awake and, while
 * enabled, on either deity-change event. The int overload ignores its argument and rereads the
 * active list, e.g. active {0, 2} shows icons 0 and 2.
 */
using System.Collections.Generic;
using UnityEngine;
public class DeityIconController : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> icons = new List<GameObject>();

    private void Awake() => UpdateIcons(MythicData.GetActiveDeities());

    private void OnEnable()
    {
        MythicData.OnSelectedDeitiesChanged += UpdateIcons;
        MythicData.OnTotalDeitiesChanged += UpdateIcons;
    }



    private void OnDisable()
    {
        MythicData.OnSelectedDeitiesChanged -= UpdateIcons;
        MythicData.OnTotalDeitiesChanged -= UpdateIcons;
    }

    private void UpdateIcons(int totalDeities) => UpdateIcons(MythicData.GetActiveDeities());

    private void UpdateIcons(List<int> activeDeities)
    {
        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].SetActive(activeDeities.Contains(i));
        }
    }

}
