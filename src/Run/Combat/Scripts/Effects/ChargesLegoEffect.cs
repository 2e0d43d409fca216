/*
 * An effect with a fixed number of uses. Each activation with charges left spends one, announces
 * the new count through OnChargesChange, and passes the same arguments to each child effect. Once
 * charges reach zero, activations do nothing. For example, 3 charges allow three activations,
 * reporting 2, 1 and 0.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ChargesLegoEffect : EffectBase
{
    [SerializeField]
    private int charges = 3;

    [SerializeField]
    private List<EffectBase> effects; 

    public event Action<int> OnChargesChange;

    private void Start() {
        // Announces the starting count so listeners that subscribed earlier can show it.
        OnChargesChange?.Invoke(charges);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (charges == 0)
        {
            return;
        }

        charges--;
        OnChargesChange?.Invoke(charges);

        foreach (var effect in effects)
        {
            effect.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach(var effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
