/*
 * Wraps another skill so that using it also halts the caster. When the wrapped skill fires, this
 * skill roots the caster for a delay scaled by the listed attributes. Without a hard stop it also
 * adds a slow buff. It can hold back the attack animation until the root ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StopMoveToUseSkill : BaseSkill
{
    [SerializeField]
    private float stopDelay = 1f;
    [SerializeField]
    private List<string> scales = new List<string> { "cdr" };
    [SerializeField]
    private bool hardStop = true;
    [SerializeField]
    private bool scaleHaste = true;
    [SerializeField]
    private bool delayAttackAnim = true;
    [SerializeField]
    private BaseSkill usedSkill;

    private Coroutine      attackAnimDelay;
    private BuffController buffController;
    private GraphicsContainer graphicsContainer;
    private AttributeController attributeController;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();

        if (!scaleHaste)
        {
            Debug.Log("DEPRECATED scaleHaste AT: " + attributeController.gameObject.name + " - " + gameObject.name);
        }
    }

    /// <summary>
    /// The wrapped skill decides success and the cooldown. This skill adds its stop only after that
    /// skill has fired, and otherwise returns its results unchanged.
    /// </summary>
    public override bool TrySkill(out float cooldown)
    {
        if (!usedSkill.TrySkill(out cooldown))
        {
            return false;
        }

        // Cancels a pending animation from an earlier use, so only the latest stop triggers the
        // attack animation.
        if (attackAnimDelay != null)
        {
            StopCoroutine(attackAnimDelay);
        }

        // The stop length is scaled by the same cooldown math as other skills, using the keys in
        // scales.
        var stop = attributeController.CalculateCooldown(stopDelay, scales);

        buffController.ReceiveBuff(new RootBuff()
        {
            Duration = stop,
            HardStop = hardStop,
        }, null);


        // A soft stop gets an extra "mSlow" buff for the same duration. A hard stop has no need of
        // it.
        if (!hardStop)
        {
            buffController.ReceiveBuff(new GenericAttributeBuff()
            {
                AttributeKey = "mSlow",
                Duration = stop,
                AttributeValue = new AttributeValue(0f, 10f),
            }, null);
        }

        if (delayAttackAnim)
        {
            attackAnimDelay = StartCoroutine(StopRoutine(stop));
        }

        return true;
    }

    /// <summary>
    /// Plays the attack animation once the stop has lasted its full duration.
    /// </summary>
    private IEnumerator StopRoutine(float stop)
    {
        yield return new WaitForSeconds(stop);
        graphicsContainer.AttackAnimation();
    }
}
