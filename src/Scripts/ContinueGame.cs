/*
 * Starts a fresh run by resetting the party, bag, shop, map progress, synergies and Dreek
 * progress; the bag is told whether the first zone is beaten.
 */
using UnityEngine;
using BRAVETOR.Levels;
using Synergies;

public class ContinueGame : MonoBehaviour
{
    public void NewGame()
    {
        PartyData.Instance.SetUp();
        BagData.Instance.SetUp(ZonesManager.Instance.ZonesData[0].Status == ZoneStates.Beaten);
        ShopData.Instance.SetUp();
        MapProgress.Instance?.Clear();
        Synergies.SynergyManager.Instance.Clear();
        DreekProgressController.ResetData();
    }
}
