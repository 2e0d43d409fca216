/*
 * A buff that stores damage in a growing orb. Activate caches the attribute controller, casting
 * bar and icon from the buff controller's object, then resets the orb. Each StackOrb adds damage
 * and one stack up to MaxStacks, scales the orb visual with a DOTween tween, and fills the casting
 * bar, which turns red when full. ConsumeOrb returns the stored damage and resets to BaseDamage
 * plus the current ap and dmg attributes. Stack ignores new instances, and the fixed Id "LichOrb"
 * is the key the other lich effects look up.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LichOrbBuff : BuffBase
{
    public GameObject OrbVisual;
    public float BaseDamage = 5f;
    public int MaxStacks = 10;

    /// <summary>
    /// The orb's scale is baseScale plus the fill fraction times additionalScale. At 5 of 10 stacks
    /// it is 0.25 + 0.5 × 0.75 = 0.625, and a reset sets it to 0.
    /// </summary>
    private float baseScale = 0.25f;
    private float additionalScale = 0.75f;

    private AttributeController attributeController;
    private CastingBar castingBar;
    private BuffIcon icon;

    private float accumulatedDamage;

    private int currentStacks;

    public LichOrbBuff()
    {
        Id = "LichOrb";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        attributeController = buffController.GetComponent<AttributeController>();
        castingBar = buffController.GetComponent<CastingBar>();
        icon = buffController.RequestBuffIcon(Id);
        icon.SetUp(Sprite, true);
        ResetOrb();
        return true;
    }
    public override void Deactivate()
    {

    }
    public override void Stack(BuffBase newInstance)
    {

    }

    public bool CanStackOrb()
    {
        return currentStacks < MaxStacks;
    }

    public void StackOrb(float damageValue)
    {
        if (!CanStackOrb())
            return;

        accumulatedDamage += damageValue;
        icon.SetCounter(Mathf.FloorToInt(accumulatedDamage), true);

        currentStacks++;
        float newCastingBar = (float)currentStacks / (float)MaxStacks;
        float newScale = baseScale + (newCastingBar * additionalScale);

        // Kills any running tween first, so a new scale target does not compete with an unfinished
        // one.
        OrbVisual.transform.DOKill();
        OrbVisual.transform.DOScale(new Vector3(newScale, newScale, 1f), 0.2f);    
        castingBar.SetValue(newCastingBar);

        if (currentStacks >= MaxStacks)
        {
            castingBar.SetColor(Color.red);
        }
    }

    /// <summary>
    /// Can be called at any stack count, including zero, and then returns the reset base amount.
    /// </summary>
    public float ConsumeOrb()
    {
        var damageStacked = accumulatedDamage;
        ResetOrb();
        return damageStacked;
    }

    private void ResetOrb()
    {
        // ap and dmg are read at reset time, so attribute changes take effect at the next reset.
        accumulatedDamage = BaseDamage;
        accumulatedDamage += attributeController.GetAttribute("ap");
        accumulatedDamage += attributeController.GetAttribute("dmg");

        icon.SetCounter(Mathf.FloorToInt(accumulatedDamage), true);
        currentStacks = 0;

        OrbVisual.transform.DOKill();
        OrbVisual.transform.localScale = new Vector3(0f, 0f, 1f);
        castingBar.SetValue(0f);
        castingBar.SetColor(Color.white);
    }
} 
