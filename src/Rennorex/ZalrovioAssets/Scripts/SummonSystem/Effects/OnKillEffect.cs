/*
 * Runs a list of child effects when the target dies, but only if the death comes right after
 * activation. Activate starts a coroutine on the target that listens to its Health death event.
 * LoadAttributes passes the attribute controller on to every child effect.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class OnKillEffect : EffectBase
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // A missing target or a target without Health ends the call and queues no listener.
        if (!target || !target.TryGetComponent(out Health targetHealth))
        {
            return;
        }
        target.StartCoroutine(DeathListener(targetHealth,
            new Action<Health>(_ =>
        {
            foreach (EffectBase effect in effects)
            {
                effect.Activate(target, owner, activator);
            }
        })));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
    }

    /// <summary>
    /// Subscribes, waits one frame, then unsubscribes, so the child effects fire only if the death
    /// event is raised before the coroutine resumes on the next frame.
    /// </summary>
    private IEnumerator DeathListener(Health targetHealth, Action<Health> action)
    {
        targetHealth.OnDiedEvent += action;
        yield return null;
        targetHealth.OnDiedEvent -= action;
    }
}
