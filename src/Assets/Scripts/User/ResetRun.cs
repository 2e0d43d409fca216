/*
 * Resets run-scoped singletons for a new run. It notifies achievements, clears synergies, map
 * progress and items, returns the bag to starter items, and rebuilds the party, the possible-node
 * list and the shop.
 */
using BRAVETOR.Levels;
using Synergies;
using UnityEngine;

public class ResetRun : MonoBehaviour
{
    /// <summary>
    /// Sets up shop, bag and party first. The common reset then sets up the party and shop again.
    /// </summary>
    public void ForceResetRun()
    {
        ShopData.Instance.SetUp();
        BagData.Instance.SetUp();
        PartyData.Instance.SetUp();
        MainReset();
    }

    public void MainReset()
    {
        AchievementManager.Instance.TriggerResetRun();
        SynergyManager.GetInstance().Clear();
        MapProgress mapProgress = MapProgress.Instance;
        // MapProgress is null-checked here, unlike the other singletons.
        if (mapProgress) mapProgress.Clear();
        PartyData.Instance.SetUp();
        BagData.Instance.ResetItemsToStarter();
        ItemManager.Instance.Clear();
        InteractionNodeData.Instance.PopulatePossibleNodesList();
        ShopData.Instance.SetUp();
        DreekProgressController.ResetData();
    }

    public void ResetRunButKeepInitialItems()
    {
        MainReset();
    }
}
