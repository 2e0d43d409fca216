/*
 * While enabled, the first damage hit on this entity is cut to a quarter and ends the linked
 * object toggle. The handler then removes itself, so later hits pass unchanged until the component
 * is re-enabled.
 */
using System;
using UnityEngine;

public class WKRunOnDamageBehaviour : MonoBehaviour
{
    [SerializeField] private ToogleGameObjectsSkill toogleGameObjects;
    private Health health;
    private (int, Func<DamagePayload, DamagePayload>) triggerFunction;
    private void Awake()
    {
        triggerFunction = (1, BlockAndFlee);
        health = gameObject.GetComponentPlugged<Health>();
    }

    private void OnEnable()
    {
        health.OnBeforeDamageDealt += triggerFunction;
    }

    private void OnDisable()
    {
        health.OnBeforeDamageDealt -= triggerFunction;
    }

    private DamagePayload BlockAndFlee(DamagePayload payload)
    {
        toogleGameObjects?.CancelToogle();
        health.OnBeforeDamageDealt -= triggerFunction;
        // For example, 100 damage becomes 25.
        payload.Value /= 4f;
        return payload;
    }
}
