/*
 * Outside boss difficulty, listens for wave ends and spawns one xmasGoblin at the origin when
 * current + 1 equals total, e.g. 4 of 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XmasGoblinSpawner : MonoBehaviour
{
    [SerializeField] private EntityController xmasGoblin;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        if(CombatManager.Instance.Difficulty == CombatDifficulties.Boss){ yield break; }
        yield return null;
        CombatSpawner.Instance.OnEndWave += WaveEnd;
    }

    private void WaveEnd(){
        (int current, int total) = CombatSpawner.Instance.GetWaveProgress();
        if(current+1 == total){
            Instantiate(xmasGoblin, new Vector3(0f,0f), Quaternion.identity);
        }
    }
}
