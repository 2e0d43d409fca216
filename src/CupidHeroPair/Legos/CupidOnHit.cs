/*
 * Holds a hit-count stack on a partner unit and turns it into a damage bonus and a visible counter
 * buff. GainStacks and SetExtraDamage keep the unit's "dmg" attribute equal to extraDamage times
 * currentStacks. They do this by removing the old product before changing either factor and adding
 * the new product afterwards. When the owner's attack lands, Activate runs the listed effects and
 * spends all stacks at once. Spending them removes the bonus and resets the counter to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Applys special effect and sets stack counter representing hit count
/// </summary>
public class CupidOnHit : EffectBase
{
    /// <summary>
    /// Effects fired on each hit that finds stacks; LoadAttributes forwards to the same list.
    /// </summary>
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    [SerializeField] private Sprite buffSprite;

    private AttributeValue extraDamage = new AttributeValue();
    private AttributeController attributeController;

    private BuffController buffController;
    private GenericCounterBuff counterBuff;
    /// <summary>
    /// Stack cap; GainStacks(10) from zero lands on 6, and calls at the cap return early.
    /// </summary>
    private int capStacks = 6;
    private int currentStacks;
    private bool singleFrame = true;

    ////////////////////////
    ///  IC Unity Events ///
    ////////////////////////
    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    /// <summary>
    ///     Adds the damage bonus
    /// </summary>
    private void AddAttribute()
    {
        attributeController.AddAttributeValue("dmg", extraDamage * currentStacks);
    }

    private void RemoveAttribute()
    {
        attributeController.RemoveAttributeValue("dmg", extraDamage * currentStacks);
    }


    ////////////////////
    /// EffectBase   ///
    ////////////////////
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;
        if (currentStacks <= 0)
            return;

        foreach (var effect in effects)
            effect.Activate(target, owner, activator);

        // Only the first call in a frame spends stacks. FrameReload blocks a second reset until
        // the next frame, though effects still run if stacks were regained in between.
        if (singleFrame)
        {
            StartCoroutine(FrameReload());
            RemoveAttribute();
            currentStacks = 0;
            UpdateCounter();
        }
    }

    private IEnumerator FrameReload()
    {
        singleFrame = false;
        yield return null;
        singleFrame = true;
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var effect in effects)
            effect.LoadAttributes(attributeController);
    }

    public void SetExtraDamage(AttributeValue newDamage)
    {
        // The remove/add pair keeps the bonus in step: with 3 stacks, changing extraDamage from 50
        // to 70 removes 150 and adds 210.
        if (currentStacks > 0) RemoveAttribute();
        extraDamage = newDamage;
        if (currentStacks > 0) AddAttribute();
    }

    public void GainStacks(int stackNum = 1)
    {
        if (currentStacks >= capStacks)
            return;
        // Removing before the stack count changes takes back exactly the amount added earlier; at
        // zero stacks the removal is of zero size.
        RemoveAttribute();
        currentStacks = Mathf.Min(currentStacks + stackNum, capStacks);
        AddAttribute();
        UpdateCounter();
    }

    private void UpdateCounter()
    {
        // Reuses the counter buff if the unit already has one under this id; otherwise it creates
        // one and sends it to the unit.
        if (buffController.TryGetBuff("CupidArrowCounter", out var result))
        {
            var castResult = result as GenericCounterBuff;
            castResult.SetValue(currentStacks, true);
        }
        else
        {
            counterBuff = new GenericCounterBuff(currentStacks, "CupidArrowCounter", buffSprite);
            buffController.ReceiveBuff(counterBuff, null);
        }
    }
}
