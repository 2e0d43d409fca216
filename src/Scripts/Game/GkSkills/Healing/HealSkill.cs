/*
 * Heals the allied unit with the lowest HP percentage within range. Awake caches the components
 * and builds the cooldown and heal attributes, and Start lowers the base cooldown by level.
 * TrySkill finds allies of the owner's team in the radius, optionally drops the caster, and picks
 * the unit with the smallest percentage. It then skips the heal if that unit is at full health,
 * heals it for the heal attribute plus the "heal" attribute, turns and animates the caster, raises
 * OnSkillActivated and spawns the effect and sound. It returns true only when a heal was applied.
 */
using System;
using System.Linq;
using Audio;
using UnityEngine;

public class HealSkill : BaseSkill, IHeal
{
    [SerializeField] private float cooldown = 1f;
    [SerializeField] private float cooldownReductionPerLevel = 0.75f;
    [SerializeField] private bool canHealSelf = false;
    [SerializeField] private float healAmount;
    [SerializeField] private GameObject healFX;
    [SerializeField] private AudioClip healSFX;
    [SerializeField] private float range;
    
    private AttributeController attributeController;
    private EntityController entityController;
    private AttributeValue cooldownAttribute;

    private EntityController entity;
    private GraphicsContainer graphicsContainer;
    private AttributeValue healAttribute;

    public void MultiplyHeal(float modifier)
    {
        // Multiplies into the stored amount, so repeated calls compound: two calls with 2 give
        // four times the amount.
        healAmount *= modifier;
        healAttribute = new AttributeValue(healAmount);
    }

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        entityController = gameObject.GetComponentPlugged<EntityController>();

        cooldownAttribute = new (cooldown);
        healAttribute = new AttributeValue(healAmount);
    }

    protected override void Start()
    {
        base.Start();

        SetLevel(attributeController.GetLevel());
    }

    public void SetLevel(int level)
    {
        // The cooldown shrinks linearly with level: with the defaults, level 1 gives 0.25.
        cooldownAttribute.Flat =  cooldown - level * cooldownReductionPerLevel;
    }

    public override bool TrySkill(out float cooldown)
    {
        // The cooldown is computed before any check, so the caller receives it even when the skill
        // returns false.
        cooldown = attributeController.CalculateCooldown(cooldownAttribute);
        
        //Try get unit
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range, out var units, entity.Team, true))
        {
            // No ally of this team within range.
            return false;
        }
        
        // The caster is removed so it cannot pick itself. The count check then keeps the lowest-HP
        // selection below from running on an empty list.
        if (!canHealSelf)
        {
            units.Remove(entity);
            if (units.Count == 0) return false;
        }
        
        
        //Select the one with lowest HP
        var target = units.Select(hasHealth => hasHealth.GetComponent<Health>())
           .Aggregate((a, b) => a.GetPercentage() < b.GetPercentage() ? a : b);
        
        //ignore if the unit is at max HP
        if (Math.Abs(target.GetPercentage() - 1f) < float.Epsilon) return false;
        
        //Play effect, heal
        target.TakeHeal(new DamagePayload((healAttribute + attributeController.GetAttribute("heal")).Value, entityController));
        
        //animate
        graphicsContainer.LookAt(target.transform, 2f);
        // The target is the unit whose health percentage was lowest of those found, and the caster
        // faces it before attacking.
        graphicsContainer.AttackAnimation();
        
        // Listeners are notified before the visual and sound effects are spawned.
        OnSkillActivated?.Invoke();

        if (healFX) Instantiate(healFX, target.transform);
        // The heal sound plays at 30% of the effect volume setting.
        if (healSFX) SoundManager.Play(healSFX, 0.3f * AudioVolumes.EffectVolume);
        return true;
    }
}
