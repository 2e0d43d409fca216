/*
 * Builds UI navigation for a list of Selectables laid out in rows of count items. Left and right
 * step through the list and wrap from last to first, while up and down jump by count. Cells past
 * the top or bottom row fall back to the serialized up and down Selectables, which can be linked
 * back to the first or last item.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ConnectSelectables : MonoBehaviour
{
    [SerializeField] private bool connectUp = true;
    [SerializeField] private bool connectDown = true;
    [SerializeField] private Selectable upSelectable;
    [SerializeField] private Selectable downSelectable;

    /// <summary>
    /// Returns the first and last items, or (null, null) for an empty list. With 5 items and count
    /// 2, item 1 gets down to item 3 and up to upSelectable, and item 4 gets up to item 2 and down
    /// to downSelectable.
    /// </summary>
    public (Selectable, Selectable) Connect(List<Selectable> toConnectList, int count)
    {
        if (toConnectList.IsEmpty())
            return (null, null);
        
        Selectable first = toConnectList[0];
        Selectable previous = first;
        for (int i = 0; i < toConnectList.Count; i++)
        {
            Selectable current = toConnectList[i];
            // Navigation is a struct, so each change is made on a copy and assigned back.
            Navigation tempNav = previous.navigation;
            tempNav.selectOnRight = current;
            previous.navigation = tempNav;

            tempNav = current.navigation;
            tempNav.selectOnLeft = previous;
            tempNav.selectOnDown = i + count < toConnectList.Count ? toConnectList[i + count] : downSelectable;
            tempNav.selectOnUp = i - count > -1 ? toConnectList[i - count] : upSelectable;
            current.navigation = tempNav;
            previous = current;
        }

        // After the loop, previous is the last item. These steps close the wrap and overwrite the
        // links to itself that the first pass gave the first item.
        var tempNav2 = previous.navigation;
        tempNav2.selectOnRight = first;
        tempNav2.selectOnDown = downSelectable;
        previous.navigation = tempNav2;

        tempNav2 = first.navigation;
        tempNav2.selectOnLeft = previous;
        tempNav2.selectOnUp = upSelectable;
        first.navigation = tempNav2;

        if (connectDown && downSelectable)
        {
            tempNav2 = downSelectable.navigation;
            tempNav2.selectOnUp = previous;
            downSelectable.navigation = tempNav2;
        }

        if (connectUp && upSelectable)
        {
            tempNav2 = upSelectable.navigation;
            tempNav2.selectOnDown = first;
            upSelectable.navigation = tempNav2;
        }

        return (first, previous);
    }
}
