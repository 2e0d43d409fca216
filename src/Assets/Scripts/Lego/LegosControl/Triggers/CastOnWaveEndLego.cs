using UnityEngine;

public class CastOnWaveEndLego : MonoBehaviour
{
    [SerializeField]
    private bool castOnStart;
    [SerializeField]
    private BaseSkill nextSkill;

    private void Start() {
        if(castOnStart) {
            CastNext();
        }

        CombatSpawner.Instance.OnEndWave += CastNext;
    }

    private void OnDisable() {
        CombatSpawner.Instance.OnEndWave -= CastNext;
    }

    private void CastNext() {
        nextSkill.TrySkill(out _);
    }
}
