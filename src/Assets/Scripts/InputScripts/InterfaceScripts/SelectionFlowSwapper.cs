/*
 * While enabled, points the chosen direction of each listed selectable at one target, so moving
 * that way from any of them lands on it. Each original Navigation is saved before the edit and
 * written back on disable, after which the save list is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionFlowSwapper : MonoBehaviour
{
    [SerializeField] Selectable selectable;
    [SerializeField] List<Selectable> upList = new List<Selectable>();
    [SerializeField] List<Selectable> downList = new List<Selectable>();
    [SerializeField] List<Selectable> leftList = new List<Selectable>();
    [SerializeField] List<Selectable> rightList = new List<Selectable>();
    List<(Selectable, Navigation)> saved = new List<(Selectable, Navigation)>();

    private void Awake()
    {
        // Falls back to this object's own Selectable when none is assigned.
        if (!selectable)
        {
            selectable = GetComponent<Selectable>();
        }
    }

    private void OnEnable()
    {
        foreach (var up in upList)
        {
            var navOriginal = up.navigation;
            saved.Add((up, navOriginal));
            // Navigation is a struct, so navNew is a copy that leaves the saved value untouched.
            // It has to be assigned back through the property for the change to apply.
            var navNew = navOriginal;
            navNew.selectOnUp = selectable;
            up.navigation = navNew;
        }

        foreach (var up in downList)
        {
            var navOriginal = up.navigation;
            saved.Add((up, navOriginal));
            var navNew = navOriginal;
            navNew.selectOnDown = selectable;
            up.navigation = navNew;
        }

        foreach (var up in leftList)
        {
            var navOriginal = up.navigation;
            saved.Add((up, navOriginal));
            var navNew = navOriginal;
            navNew.selectOnLeft = selectable;
            up.navigation = navNew;
        }

        foreach (var up in rightList)
        {
            var navOriginal = up.navigation;
            saved.Add((up, navOriginal));
            var navNew = navOriginal;
            navNew.selectOnRight = selectable;
            up.navigation = navNew;
        }
    }

    private void OnDisable()
    {
        // Entries are restored in the order they were saved.
        foreach (var (selectable, navigation) in saved)
        {
            selectable.navigation = navigation;
        }

        saved.Clear();
    }
}
