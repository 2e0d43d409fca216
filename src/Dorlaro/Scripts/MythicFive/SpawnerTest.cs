/*
 * At Start, forces the combat manager to build its enemy dictionary and then runs one wave from
 * spawnInfo.
 */
using UnityEngine;

public class SpawnerTest : MonoBehaviour
{
    [SerializeField] StageSpawnInfo spawnInfo;

    CombatSpawner combatSpawner;
    void Start()
    {
        combatSpawner = CombatSpawner.Instance;
        CombatManager.GetInstance().ForceBuildEnemyDictionary();
        StartCoroutine(combatSpawner.StartNextWave(spawnInfo));
    }
}
