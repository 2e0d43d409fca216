/*
 * Grants XP to the MVP heroes from the progress manager at the end of combat, through a singleton
 * set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndCombatToken : MonoBehaviour
{
    public static EndCombatToken Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void RewardMVP()
    {
        List<HeroDataRework> mvp = ProgressManager.Instance.GetMVPList();

        // This is the number of AddXP calls returning true to collect: one, or two after a boss
        // node.
        int moveToNextLevel = 1;

        if (CombatManager.Instance && CombatManager.Instance.GetCombatNodeType() == (int)CombatType.Boss)
        {
            moveToNextLevel++;
        }

        // Each pass calls AddXP on every MVP hero in list order, and returns once the needed count
        // of true results is reached. On a boss with heroes A and B where only A returns true,
        // pass one counts A, and pass two counts A again and returns. An empty list does nothing.
        for(int iteractions = moveToNextLevel; iteractions > 0; iteractions--)
        {
            foreach (HeroDataRework hero in mvp)
            {
                if (hero.AddXP())
                {
                    moveToNextLevel--;
                    if (moveToNextLevel == 0)
                    {
                        return;
                    }
                }
            }
        }
    }
}
