/*
 * Removes a fraction of the target's health through Health.RemovePercentage. Targets tagged boss
 * use the smaller boss fraction, the current-HP and lethal flags are passed through, and targets
 * without Health are skipped.
 */
using UnityEngine;

public class PercentageDamageEffect : EffectBase
{
    [SerializeField] private float damagePercentage = 0.2f;
    [SerializeField] private float damagePercentageBoss = 0.05f;
    [SerializeField] private bool useCurrentHP;
    [SerializeField] private bool isLethal = true;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var healthRef = target.GetComponent<Health>();
        if (!healthRef) return;
        healthRef.RemovePercentage(
            target.IsOfTag("boss") ? damagePercentageBoss : damagePercentage, 
            useCurrentHP, 
            isLethal);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
