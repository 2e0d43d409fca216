/*
 * Wraps another skill so that it fires after a delay. TrySkill starts a coroutine and returns at
 * once with a zero cooldown. The coroutine waits, then triggers the inner skill and discards that
 * skill's cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedActivationSkill : BaseSkill {
    [SerializeField] private float delay = .2f;
    [SerializeField] private BaseSkill skill;
    /// <summary>
    /// Attribute names that scale the delay. When the list is empty the raw delay is used.
    /// </summary>
    [SerializeField] private List<string> scales = new List<string>();
    [SerializeField] private bool forceReturn;
    private AttributeController attributeController;

    private void Awake() => attributeController = gameObject.GetComponentPlugged<AttributeController>();
    
    public override bool TrySkill(out float cooldown) {
        cooldown = 0;
        StartCoroutine(DelayRoutine());
        // The caller gets forceReturn straight away, before the wrapped skill has run. The wrapped
        // skill's own success and cooldown are never reported back.
        return forceReturn;
    }

    private IEnumerator DelayRoutine() {
        // With scales present, the delay goes through the same CalculateCooldown path as
        // cooldowns, so the attributes that shorten cooldowns also change this wait.
        var computedDelay = scales.IsEmpty() ? delay : attributeController.CalculateCooldown(new AttributeValue(delay), scales);
        yield return new WaitForSeconds(computedDelay);
        // Runs on this MonoBehaviour's coroutine, so disabling or destroying this object before
        // the wait ends cancels the inner skill.
        skill.TrySkill(out var _);
    }
}
