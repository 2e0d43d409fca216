/*
 * Hooks incoming damage at priority 100. The first time a positive hit comes from an owner within
 * breakDistance while the "Block" buff is held, it triggers nextSkill and removes its own hook, so
 * it fires at most once. The damage itself passes through unchanged.
 */
using UnityEngine;

public class DreekShieldBreak : MonoBehaviour
{
    [SerializeField] private BaseSkill nextSkill;
    [SerializeField] private float breakDistance = 2;
    private Health health;
    private BuffController buffController;

    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void Start()
    {
        health.OnBeforeDamageDealt += (100, CheckDamageDistance);
    }

    public void DisableEffect()
    {
        health.OnBeforeDamageDealt -= (100, CheckDamageDistance);
    }

    private DamagePayload CheckDamageDistance(DamagePayload payload)
    {
        if (payload.Value <= 0) return payload;
        if (!payload.Owner) return payload;

        if (!buffController.TryGetBuff("Block", out BuffBase buff)) return payload;

        // Distance is measured in 2D, so z is ignored.
        if (Vector2.Distance(payload.Owner.transform.position, transform.position) > breakDistance) return payload;

        nextSkill.TrySkill(out float cd);
        health.OnBeforeDamageDealt -= (100, CheckDamageDistance);

        return payload;
    }
}
