/*
 * Lets a wrapped skill fire only when units are found within range, or only when none are if the
 * condition is inverted. While it waits, it reports a cooldown of zero.
 */
using System.Linq;
using UnityEngine;

public class HoldForEnemyInRangeSkill : BaseSkill {
    [SerializeField] private bool invertCondition;
    [SerializeField] private float range = 3;
    [SerializeField] private bool ignorePets;
    [SerializeField] private BaseSkill skill;
    private EntityController entity;

    public float GetRange() {
        return range;
    }

    public void SetRange(float value) {
        // The range is capped at 30, and lower values pass through unchanged.
        range = Mathf.Min(30, value);
    }

    private void Awake() {
        entity = gameObject.GetComponentPlugged<EntityController>();
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = invertCondition ? Color.red : Color.green;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    public override bool TrySkill(out float cooldown) {
        cooldown = 0;
        TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out var entities, entity.Team);

        if (ignorePets)
            entities = entities.Where(x => !x.IsOfTag("pet")).ToList();

        // XOR of emptiness and inversion: normally it waits when nothing is nearby, and when
        // inverted it waits while anything is nearby.
        if (entities.IsEmpty() ^ invertCondition) return false;

        return skill.TrySkill(out cooldown);
    }
}
