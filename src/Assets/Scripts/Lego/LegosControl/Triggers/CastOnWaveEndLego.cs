/*
 * Casts nextSkill at each wave end, and once at Start when castOnStart is set.
 */
using UnityEngine;

public class CastOnWaveEndLego : MonoBehaviour
{
    [SerializeField]
    private bool castOnStart;
    [SerializeField]
    private BaseSkill nextSkill;
    private bool started;

    private void Start() {
        if(castOnStart) {
            CastNext();
        }

        // OnEnable runs before Start, so the first subscription is made here and the started flag
        // lets later re-enables resubscribe without doubling.
        started = true;
        CombatSpawner.Instance.OnEndWave += CastNext;
    }

    private void OnEnable() {
        if(started) CombatSpawner.Instance.OnEndWave += CastNext;
    }

    private void OnDisable() {
        CombatSpawner.Instance.OnEndWave -= CastNext;
    }

    private void CastNext() {
        nextSkill.TrySkill(out _);
    }
}
