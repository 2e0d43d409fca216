/*
 * Adds biomass to a target that has a BiomassController: a base value plus the "ap" attribute
 * times apScale percent.
 */
using UnityEngine;

public class GiveBiomassEffect : EffectBase
{
    [SerializeField] private float biomassValue = 5;
    [SerializeField] private float apScale = 100;

    private float finalValue;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        if (!target.TryGetComponent<BiomassController>(out var biomassController))
        {
            return;
        }

        biomassController.GainBiomass(finalValue);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // With base 5, apScale 100 and ap 3, finalValue is 5 + 3 = 8. Until this runs, finalValue
        // stays 0.
        var apBonus = attributeController.GetAttribute("ap") * apScale / 100f;
        finalValue = biomassValue + apBonus;
    }
}
