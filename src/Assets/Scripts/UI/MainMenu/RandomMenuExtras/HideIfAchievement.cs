/*
 * Deactivates its object at Start when the target achievement's completion equals stateTarget, so
 * true hides it once completed.
 */
using UnityEngine;

public class HideIfAchievement : MonoBehaviour
{
    [SerializeField] private bool stateTarget;
    [SerializeField] private string achievementTarget;

    private void Start()
    {
        if(AchievementManager.Instance.CheckIfCompleted(achievementTarget) == stateTarget)
            gameObject.SetActive(false);
    }
}
