using UnityEngine;

public class CastOnZoneEndLego : MonoBehaviour
{
    [SerializeField]
    private BaseSkill nextSkill;

    void Start()
    {
        CombatSpawner.Instance.OnCombatEnd += CastNext;
    }

    private void OnDisable() {
        CombatSpawner.Instance.OnCombatEnd -= CastNext;
    }

    void CastNext() {
        nextSkill.TrySkill(out _);
    }

}
