/*
 * Makes another skill cost biomass. It checks the pool, tries the next skill, and deducts the cost
 * only if that skill succeeded. The pool is the owner's when the entity has an owner, otherwise
 * the entity's own.
 */
using UnityEngine;

public class ConsumeBiomassSkill : BaseSkill
{
    [SerializeField] private float biomassCost = 25;
    [SerializeField] private BaseSkill nextSkill;

    private BiomassController biomassController;

    private void Awake()
    {
        var owner = gameObject.GetComponentPlugged<EntityController>().GetOwner();

        if (owner)
        {
            biomassController = owner.GetComponent<BiomassController>();
        }
        else
        {
            biomassController = gameObject.GetComponentPlugged<BiomassController>();
        }
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;

        if (!biomassController)
        {
            return false;
        }
        
        if (!biomassController.HasEnoughBiomass(biomassCost))
        {
            return false;
        }

        // Checking first keeps the skill from firing without enough biomass. Deducting only after
        // success means a failed try costs nothing.
        if (!nextSkill.TrySkill(out _))
        {
            return false;
        }

        biomassController.TryConsumeBiomass(biomassCost);
        return true;
    }
}
