/*
 * Makes a unit hidden and immune to damage. HideEffect hands a HideBuff to the target's
 * BuffController and skips targets without one. HideBuff marks the entity as HiddenUnit on layer
 * 13, zeroes incoming damage through a hook on Health and optionally hides graphics and UI.
 * Deactivate undoes all of it, and a positive Duration makes the buff remove itself after that
 * many seconds.
 */
using System;
using UnityEngine;

public class HideEffect : EffectBase
{
    [SerializeField] float duration = -1;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        if (!target.TryGetComponent<BuffController>(out var buffController)) return;
        
        var hideBuff = new HideBuff { Duration = this.duration };
        buffController.ReceiveBuff(hideBuff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}

public class HideBuff : BuffBase
{
    /// <summary>
    /// Saved at activation so Deactivate can put the entity back on its own layer.
    /// </summary>
    int originalLayer;

    EntityController entity;
    BuffController controller;
    Transform graphicsTransform;
    RectTransform uiTransform;
    Health health;
    /// <summary>
    /// Kept in a field because removing it from OnBeforeDamageDealt needs the same delegate
    /// instance that was added.
    /// </summary>
    Func<DamagePayload, DamagePayload> immortalityFunc;

    public float Duration = -1;
    /// <summary>
    /// False keeps the unit visible, and HideVisuals can be called later, as SirenTauntDiveEffect
    /// does.
    /// </summary>
    public bool HideVisualsFlag = true;

    public HideBuff() {
        Id = "Hidden";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        entity = buffController.GetComponent<EntityController>();
        health = buffController.GetComponent<Health>();
        
        var graphicsContainer = buffController.GetComponent<GraphicsContainer>();
        immortalityFunc = payload =>
        {
            payload.Value = 0f;
            return payload;
        };
        graphicsTransform = graphicsContainer.GetGraphicsContainer();
        uiTransform = graphicsContainer.GetUIContainer();

        // Must be read before the layer is overwritten below.
        originalLayer = entity.gameObject.layer;

        // BoomerangTargeter only hits entities of type Unit, so it passes over a hidden unit.
        entity.Type = EntityType.HiddenUnit;
        entity.gameObject.layer = 13;
        health.OnBeforeDamageDealt += (99, immortalityFunc);

        // With the default Duration of -1 no timer starts, and the buff lasts until something else
        // removes it.
        if (Duration > 0)
            entity.StartCoroutine(Timer());

        if (HideVisualsFlag)
            HideVisuals();

        return true;
    }

    public override void Deactivate()
    {
        // Type is always reset to Unit, not to a saved value.
        entity.Type = EntityType.Unit;
        entity.gameObject.layer = originalLayer;
        health.OnBeforeDamageDealt -= (99, immortalityFunc);

        // Runs even if visuals were never hidden. Re-enabling objects that are already active
        // changes nothing.
        UnhideVisuals();
        
    }

    /// <summary>
    /// Does nothing, so a new instance passed here neither extends the timer nor changes the flag.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
      
    }

    public void HideVisuals() {
        graphicsTransform.gameObject.SetActive(false);
        
        if (uiTransform)
            uiTransform.gameObject.SetActive(false);
    }

    public void UnhideVisuals() {
        graphicsTransform.gameObject.SetActive(true);
        
        if (uiTransform)
            uiTransform.gameObject.SetActive(true);
    }

    System.Collections.IEnumerator Timer()
    {
        yield return new WaitForSeconds(Duration);

        controller.RemoveBuff(Id);
    }
}
