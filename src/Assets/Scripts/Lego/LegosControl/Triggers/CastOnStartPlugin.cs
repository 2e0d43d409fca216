/*
 * In Awake, sets the delay on each listed component that implements IDelayedActivation to the
 * delayPerDifficulty entry for the current difficulty, fetched with SafeIndex. Listed components
 * that do not implement it are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastOnStartPlugin : MonoBehaviour
{
    [SerializeField]
    private List<float> delayPerDifficulty = new List<float>() {7f, 7f, 5f};
    [SerializeField]
    private List<MonoBehaviour> castOnStartLegos = new List<MonoBehaviour>();

    void Awake() {
        // Running in Awake puts the delay in place before the Start methods that read it.
        castOnStartLegos.ForEach((x) => {
            if(x is IDelayedActivation) {
                (x as IDelayedActivation).SetTimer(delayPerDifficulty.SafeIndex(DifficultyManager.Instance.Difficulty));
            }
        });
    }
}
