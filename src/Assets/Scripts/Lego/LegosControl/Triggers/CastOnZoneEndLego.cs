/*
 * Casts nextSkill when CombatSpawner raises OnCombatEnd, subscribing in Start and re-subscribing
 * on later enables through the started flag.
 */
using UnityEngine;

public class CastOnZoneEndLego : MonoBehaviour
{
    [SerializeField]
    private BaseSkill nextSkill;
    private bool started;

    void Start()
    {
        started = true;
        CombatSpawner.Instance.OnCombatEnd += CastNext;
    }

    private void OnEnable() {
        if(started) CombatSpawner.Instance.OnCombatEnd += CastNext;
    }

    private void OnDisable() {
        CombatSpawner.Instance.OnCombatEnd -= CastNext;
    }

    void CastNext() {
        nextSkill.TrySkill(out _);
    }

}
