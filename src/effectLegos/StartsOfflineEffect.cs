/*
 * Gate that ignores activations until it is turned on. LoadAttributes starts a timer that sets
 * active after autoTurnOnTime seconds, and a negative value (the default -1) leaves it off. Every
 * Activate call logs the current state with print.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartsOfflineEffect : EffectBase {

    [SerializeField] List<EffectBase> effects;
    [SerializeField] float autoTurnOnTime = -1;
    
    bool active = false;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        print(active);
        if (!active) return;

        foreach (var effect in effects)
        {
            effect.Activate(target, owner, activator);
        }

    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Each LoadAttributes call starts its own timer, and nothing here sets active back to
        // false.
        StartCoroutine(Timer());

        foreach (var effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
    }

    IEnumerator Timer() {

        if(autoTurnOnTime < 0) yield break;

        yield return new WaitForSeconds(autoTurnOnTime);

        active = true;
    }
}
