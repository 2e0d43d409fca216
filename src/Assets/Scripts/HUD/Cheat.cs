/*
 * Grants a large amount of gold, or unlocks or locks all achievements and zones, saving after each
 * unlock or lock.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    public void GoldCheat()
    {
        ShopData.Instance.ChangeGold(99999, true);
    }

    public void UnlockAll()
    {
        AchievementManager.Instance.UnlockAll();
        ZonesManager.Instance.UnlockAll();
        // Saves after both managers change, so the new lock state is persisted.
        WickedSaveManager.Instance.SaveAll();
    }

    public void LockAll()
    {
        AchievementManager.Instance.LockAll();
        ZonesManager.Instance.LockAll();
        WickedSaveManager.Instance.SaveAll();
    }
}
