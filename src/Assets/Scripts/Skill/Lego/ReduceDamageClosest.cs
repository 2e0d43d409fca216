/*
 * On Start, hooks the entity's Health OnBeforeDamageDealt with key 1 to multiply a payload's Value
 * by 0.8. This applies when the payload's owner is another entity standing within 2 units of this
 * one. A marker buff means each entity gets this hook only once.
 */
using UnityEngine;

public class ReduceDamageClosest : MonoBehaviour
{
    private EntityController entityController;
    private BuffController buffController;
    private const float distance = 2;
    private const float damageReduction = .8f;
    private Health health;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        health = gameObject.GetComponentPlugged<Health>();
    }

    private void Start()
    {
 
        // A second instance on the same entity sees the marker and returns, so reductions do not
        // stack.
        if (buffController.TryGetBuff("SigilReduction", out _)) return;
        buffController.ReceiveBuff(new EmptyBuff("SigilReduction"), entityController);
        health.OnBeforeDamageDealt += (1, payload =>
        {
            // Payloads with no owner, or owned by this entity, pass through unchanged.
            if (!payload.Owner || !entityController || payload.Owner == entityController) return payload;
            if (Vector3.Distance(payload.Owner.transform.position, entityController.transform.position) > distance) return payload;

            // 100 damage from an owner 1.5 units away becomes 80.
            payload.Value *= damageReduction;
            return payload;
        });
    }
}
