/*
 * Gives the turtle a permanent damage reduction, plus a stronger timed shell form when castOnStill
 * fires. StillTrigger swaps to the shell movement and art, adds the extra reduction hook to Health
 * and starts Waiter. Waiter restores the original movement and art after duration seconds and
 * removes the extra hook two seconds later. OnDestroy removes whatever hooks are still attached
 * and stops the timer.
 */
using System;
using System.Collections;
using UnityEngine;

public class TurtleTransform : MonoBehaviour
{
    [SerializeField] private float passiveReduction = 1;
    
    [SerializeField] private float dmgReduction = 2;
    [SerializeField] private float dmgReductionLvl = 2;
    
    [SerializeField] private float duration = 10;
    
    [SerializeField] private GameObject originalMove;
    [SerializeField] private GameObject turtleMove;

    [SerializeField] private CastOnStillLego castOnStill;
    
    [SerializeField] private HeroSwapArtEffect originalSwapper;
    [SerializeField] private HeroSwapArtEffect insideShellSwapper;
    
    [SerializeField] private BaseSkill startSkill;
    [SerializeField] private BaseSkill endSkill;

    private int blockPriority = 1;
    private Health health;
    private EntityController entityController;
    private BuffController buffController;
    private Func<DamagePayload, DamagePayload> dmgReductionFuncBase;
    private Func<DamagePayload, DamagePayload> dmgReductionFunc;
    private AttributeController attributeController;
    private bool isTransformed;

    private Coroutine waiterCoroutineRef;
    
    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
        entityController = gameObject.GetComponentPlugged<EntityController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }
    private void Start()
    {
        // This is built once in Start, so the shell's level bonus stays fixed at the level held
        // then.
        dmgReductionFunc = UpdateReduction(dmgReduction + dmgReductionLvl * attributeController.GetLevel(), 0.5f);
        dmgReductionFuncBase = UpdateReduction(passiveReduction, 0.5f);
        // Both delegates are kept in fields so the same instances can be passed when
        // unsubscribing.
        health.OnBeforeDamageDealt += (blockPriority, dmgReductionFuncBase);
    }

    private Func<DamagePayload, DamagePayload> UpdateReduction(float reduction, float armorFactor = 1)
    {
        return payload =>
        {
            // Zero or negative values pass through untouched. Otherwise damage drops by the
            // reduction plus armor × armorFactor, but never below 1. For example, 10 damage with
            // reduction 1 and armor 4 at factor 0.5 leaves 10 − 3 = 7.
            if (payload.Value <= 0) return payload;
            var totalReduction = reduction + attributeController.GetAttribute("armor") * armorFactor;
            payload.Value = Mathf.Max(1, payload.Value - totalReduction);
            return payload;
        };
    }

    private void OnEnable()
    {
        castOnStill.OnActivated += StillTrigger;
    }

    private void OnDisable()
    {
        castOnStill.OnActivated -= StillTrigger;
    }

    private void OnDestroy()
    {
        health.OnBeforeDamageDealt -= (blockPriority, dmgReductionFuncBase);
        if (isTransformed)
        {
            health.OnBeforeDamageDealt -= (blockPriority, dmgReductionFunc);
        }

        if (waiterCoroutineRef != null)
        {
            StopCoroutine(waiterCoroutineRef);
        }
    }

    private void StillTrigger()
    {
        originalMove.SetActive(false);
        turtleMove.SetActive(true);
        // The trigger is disabled for the shell's duration, and Waiter enables it again.
        castOnStill.Disable();
        isTransformed = true;
        health.OnBeforeDamageDealt += (blockPriority, dmgReductionFunc);
        insideShellSwapper.Activate(entityController, entityController);
        startSkill?.TrySkill(out _);
        waiterCoroutineRef = StartCoroutine(Waiter());
    }

    IEnumerator Waiter()
    {
        yield return new WaitForSeconds(duration);
        originalMove.SetActive(true);
        turtleMove.SetActive(false);
        castOnStill.Enable();
        originalSwapper.Activate(entityController, entityController);
        endSkill?.TrySkill(out _);
        // The shell's extra reduction lasts two seconds past the return to normal movement.
        yield return new WaitForSeconds(2);
        isTransformed = false;
        health.OnBeforeDamageDealt -= (blockPriority, dmgReductionFunc);
    }
}
