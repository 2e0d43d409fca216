/*
 * On Awake, clears run items, nodes to pick and auxiliaries, and marks Dreek progress
 * uninitialized.
 */
using UnityEngine;

public class ResetPartyItemsOnFirstShop : MonoBehaviour
{
    private void Awake()
    {
        ItemManager.Instance.Clear();
        InteractionNodeData.Instance.ClearNodesToPick();
        AchievementManager.Instance.ClearAuxiliars();
        DreekProgressController.SetInitialized(false);
    }
}
