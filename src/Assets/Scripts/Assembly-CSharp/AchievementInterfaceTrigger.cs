/*
 * Shows a completed/total achievement count on a button, refreshed when the object starts and each
 * time it is enabled, and opens the achievement screen through PauseMenu.
 */
using TMPro;
using UnityEngine;

public class AchievementInterfaceTrigger : MonoBehaviour
{
    [SerializeField]
    private TMP_Text achievementCountButton;

    public void Show()
    {
        PauseMenu.Instance.StartedAchievementScreen();
    }

    public void Start()
    {
        if (this.achievementCountButton && AchievementManager.Instance)
        {
            AchievementManager.Instance.UpdateTotalAchievements();
            // UpdateTotalAchievements runs first so the count is current; 12 completed out of 40
            // records gives "12/40".
            this.achievementCountButton.text = AchievementManager.Instance.CompletedAchievements.ToString() + "/" + AchievementManager.Instance.AchievementsDataList.Count.ToString();
        }
    }

    public void OnEnable()
    {
        if (this.achievementCountButton && AchievementManager.Instance)
        {
            AchievementManager.Instance.UpdateTotalAchievements();
            this.achievementCountButton.text = AchievementManager.Instance.CompletedAchievements.ToString() + "/" + AchievementManager.Instance.AchievementsDataList.Count.ToString();
        }
    }
}
