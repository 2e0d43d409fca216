/*
 * Turns on the skill object for each active deity and reports deity combinations to achievements
 * when a combat ends. Start skips all of this in debug mode or on layer 0. The started flag keeps
 * OnEnable from subscribing before Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MythicSkillsSpawner : MonoBehaviour
{
    [SerializeField] List<GameObject> godSkills = new List<GameObject>();
    [SerializeField] bool debug;
    private bool started;

    private void Start()
    {
        if (debug || MapGlobalInfo.actualLayer == 0)
            return;
        // Each deity index is used as a position in godSkills.
        MythicData.GetActiveDeities().ForEach(x => { godSkills[x].SetActive(true); });
        started = true;
        CombatSpawner.Instance.OnCombatEnd += Achiev;
    }

    private void OnEnable()
    {
        if (started) CombatSpawner.Instance.OnCombatEnd += Achiev;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnCombatEnd -= Achiev;
	}

    void Achiev()
    {
        foreach (int i in MythicData.GetActiveDeities())
        {
            AchievementManager.Instance?.MythicCombinations(i);
        }
    }
}
