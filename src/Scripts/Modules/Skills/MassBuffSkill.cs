/*
 * Applies a configured list of effects to every unit the target search finds within a radius of
 * the owner, then plays optional sound, shockwave visual and floating text plus an attack
 * animation. Awake fetches the sibling components and Start copies the serialized cooldown into an
 * attribute, so TrySkill depends on both having run.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class MassBuffSkill : BaseSkill
{
    [SerializeField] private float cooldown = 1f;
    [SerializeField] private float range = 3f;  
    [SerializeField] private List<EffectBase> effects;
    [SerializeField] private bool flagDebuff = false;

    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private GameObject vfxShockwave;
    [SerializeField] private FloatingTextEffect floatingText;
    [SerializeField] private bool isGlobal = false;

    private AttributeController attributeController;
    EntityController entity;
    GraphicsContainer graphicsContainer;

    float timer;
    readonly AttributeValue cooldownAttribute = new AttributeValue();

    void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    protected override void Start()
    {
        base.Start();
        cooldownAttribute.Flat = cooldown;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    public override bool TrySkill(out float cooldown)
    {
        // Computed before the target search, so the caller receives a cooldown even when the skill
        // fails.
        cooldown = attributeController.CalculateCooldown(cooldownAttribute);

        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, range,
            out var targets, entity.Team, !flagDebuff, isGlobal))
        {
            return false;
        }

        foreach (var target in targets)
        {
            foreach (EffectBase effect in effects)
            {
                // Attributes are reloaded before every activation, so 3 targets and 2 effects give
                // 6 load-and-activate pairs.
                effect.LoadAttributes(attributeController);
                effect.Activate(target, entity, gameObject);
            }
        }

        if (sfx.Length > 0)
        {
            // The integer overload of Random.Range excludes its maximum, so the index stays within
            // the array.
            Audio.SoundManager.Play(sfx[Random.Range(0, sfx.Length)], AudioVolumes.EffectVolume);
        }
        
        if (vfxShockwave)
        {
            Instantiate(vfxShockwave, transform.position, Quaternion.identity);
        }

        if (floatingText)
        {
            floatingText.PlayAtPosition(transform.position);
        }

        graphicsContainer.AttackAnimation();
        // Raised only on the success path.
        OnSkillActivated?.Invoke();

        return true;
    }
}
