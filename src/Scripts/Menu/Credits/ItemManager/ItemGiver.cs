/*
 * Rolls a new bag item set only when the first zone's status is Beaten.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGiver : MonoBehaviour
{
    public void GiveItems()
    {
        if(ZonesManager.Instance.ZonesData[0].Status == ZoneStates.Beaten)
            BagData.Instance.RollItemSet();
    }
}
