/*
 * Exposes AchievementManager.Instance.UnlockAll as a method on a scene component.
 */
using UnityEngine;

public class UnlockAllHelper : MonoBehaviour
{
    public void UnlockAll()
    {
        AchievementManager.Instance.UnlockAll();
    }
}
