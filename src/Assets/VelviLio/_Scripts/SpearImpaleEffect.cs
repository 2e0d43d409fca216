/*
 * Spear effect that impales every non-boss target it is applied to and releases them all when
 * applied with no target. Each impale attaches a SpearImpaleAux child to the target. Release
 * notifies those helpers first, so targets are unrooted and placed at the spear before the end
 * effects run on each; it then destroys the spear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpearImpaleEffect : EffectBase
{
    public Action OnSpearRelease;

    [SerializeField] private List<EffectBase> effectsEnd = new List<EffectBase>();

    List<EntityController> impaledTargets = new();
    EntityController owner;
    AttributeController attributeController;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        this.owner = owner;

        if (!target)
        {
            Release();
            return;
        }

        if (target.IsOfTag("boss")) { return; }

        // A target applied twice is listed twice and receives the end effects twice.
        impaledTargets.Add(target);

        GameObject auxContainer = new("SpearImpaleAux");
        auxContainer.transform.SetParent(target.transform);
        auxContainer.AddComponent<SpearImpaleAux>().Activate(target, this);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        this.attributeController = attributeController;
    }

    void Release()
    {
        OnSpearRelease?.Invoke();
        effectsEnd.ForEach(x => x.LoadAttributes(attributeController));
        foreach (var target in impaledTargets)
        {
            effectsEnd.ForEach(x => x.Activate(target, owner, gameObject));
        }

        impaledTargets.Clear();
        Destroy(this.gameObject);
    }


}
