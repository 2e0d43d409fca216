/*
 * Casts nextSkill at the start of each wave, subscribing in Start and re-subscribing on later
 * enables through the started flag.
 */
using UnityEngine;

public class CastOnWaveStart : MonoBehaviour
{
    [SerializeField]
    private BaseSkill nextSkill;
    private bool started;

    void Start()
    {
        started = true;
        CombatSpawner.Instance.OnStartWave += CastNext;
    }

    private void OnEnable() {
        if(started) CombatSpawner.Instance.OnStartWave += CastNext;
    }

    private void OnDisable() {
        CombatSpawner.Instance.OnStartWave -= CastNext;
    }

    void CastNext() {
        nextSkill.TrySkill(out _);
    }
}
