/*
 * Places a reward prefab instance on one of the preset pivot objects, chosen by index, and returns
 * it. When the index is past the last pivot, it returns null without instantiating anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndCombatHudIncomeControl : MonoBehaviour
{
    [SerializeField]
    List<GameObject> pivots;

    public GameObject SetIncome(GameObject _incomePrefab, int _index)
    {
        if (_index < pivots.Count)
        {
            GameObject go = Instantiate(_incomePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            go.transform.SetParent(pivots[_index].transform);
            // SetParent keeps the world position by default, so scale and anchored position are
            // reset to sit exactly on the pivot.
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            return go;
        }

        return null;
    }
}
