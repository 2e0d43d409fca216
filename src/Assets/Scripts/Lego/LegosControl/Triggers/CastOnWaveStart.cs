using UnityEngine;

public class CastOnWaveStart : MonoBehaviour
{
    [SerializeField]
    private BaseSkill nextSkill;

    void Start()
    {
        CombatSpawner.Instance.OnStartWave += CastNext;
    }

    private void OnDisable() {
        CombatSpawner.Instance.OnStartWave -= CastNext;
    }

    void CastNext() {
        nextSkill.TrySkill(out _);
    }
}
