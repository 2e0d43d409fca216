/*
 * Tethers its owner to one target and applies tick effects at a fixed interval until the two are
 * farther apart than the leash range or either one is destroyed. Activate stores the target, fires
 * the start effects once, draws a link through LinkFXEffect and starts the Succ loop.
 * LoadAttributes must run before Activate because it sets tickRateFinal, the only interval Succ
 * waits on. BreakLeash stops the loop, clears the target and ends the link, and other components
 * can call it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeDrainEffect : EffectBase
{
    [SerializeField] private float tickRateBase = 1f;
    [SerializeField] private float leashRange = 7f;
    [SerializeField] private LinkFXEffect linkFXEffect;
    [SerializeField] private List<EffectBase> startEffects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> tickEffects = new List<EffectBase>();

    private EntityController currentTarget;
    private EntityController entityController;
    private Coroutine succRef = null;
    private float tickRateFinal;
    /// <summary>
    /// Attribute keys passed to CalculateCooldown, so these haste stats shorten the tick interval.
    /// </summary>
    private List<string> hasteScales = new List<string> { "cdr", "LichSuccCD" };

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // Only one target is held at a time. Later activations are ignored until BreakLeash clears
        // currentTarget.
        if (currentTarget) return;

        if (!target) return;

        currentTarget = target;

        if (succRef != null) StopCoroutine(succRef);

        startEffects.ForEach(x => x.Activate(target, owner, activator));

        linkFXEffect.CreateLink(transform, new() { target.transform });

        succRef = StartCoroutine(Succ());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        tickEffects.ForEach(x => x.LoadAttributes(attributeController));
        startEffects.ForEach(x => x.LoadAttributes(attributeController));

        tickRateFinal = attributeController.CalculateCooldown(tickRateBase, hasteScales);
    }

    private IEnumerator Succ()
    {
        while (true)
        {
            // The leash is checked before each tick, so a target that is already out of range gets
            // no tick.
            if (CheckLeashBreak()) break;

            // Tick effects get this object's own EntityController as the owner, not the owner that
            // was passed to Activate.
            tickEffects.ForEach(x => x.Activate(currentTarget, entityController, gameObject));

            yield return new WaitForSeconds(tickRateFinal);
        }

        // Reached only when CheckLeashBreak ends the loop.
        BreakLeash();
    }

    private bool CheckLeashBreak()
    {
        if (!currentTarget || !entityController) return true;

        Vector3 targetPos = currentTarget.transform.position;
        Vector3 ownerPos = entityController.transform.position;

        // The Vector3 positions convert implicitly to Vector2, so z is ignored. Example: owner at
        // (0,0,0) and target at (6,4,9) are about 7.21 apart, which breaks the default leash of 7.
        return Vector2.Distance(targetPos, ownerPos) > leashRange;
    }

    public void BreakLeash()
    {
        if (succRef != null) StopCoroutine(succRef);
        // Clearing the target lets Activate accept a new one.
        currentTarget = null;

        linkFXEffect.EndLink();
    }
}
