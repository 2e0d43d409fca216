/*
 * Melee area attack that fires only if some unit is found within the short `range`. It then
 * damages every unit found within the larger `radius`, passing the caster's team to both lookups.
 * Awake caches sibling components. Start adds the level to the serialized damage and seeds the
 * flat damage and cooldown attributes. TrySkill computes the cooldown first and returns true only
 * when the attack happens.
 */
using System.Collections.Generic;
using UnityEngine;

public class CleaveSkill : BaseSkill, IRadius
{
    [SerializeField]
    private float cooldown = 1f;

    [SerializeField]
    private float damage;

    [SerializeField]
    private float radius = 2f;

    [SerializeField]
    private float range = 1.5f;

    [SerializeField]
    private GameObject meleeFX;

    [SerializeField]
    private AudioClip meleeSFX;

    private readonly AttributeValue cooldownAttribute = new AttributeValue();
    private readonly AttributeValue damageAttribute = new AttributeValue();

    private AttributeController attributeController;
    private EntityController entity;
    private GraphicsContainer graphicsContainer;

    public void MultiplyRadius(float modifier) => radius *= modifier;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    protected override void Start()
    {
        base.Start();
        // The level is added before damage is copied into damageAttribute. For example, damage 10
        // at level 3 starts at a flat 13; a later SetLevel call changes only the raw field, not
        // damageAttribute.
        SetLevel(attributeController.GetLevel());
        damageAttribute.Flat = damage;
        cooldownAttribute.Flat = cooldown;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // The gizmo shows the activation range, not the damage radius.
        Gizmos.DrawWireSphere(transform.position, range);
    }

    public void SetLevel(int level)
    {
        // Adds to the current damage instead of replacing it, so repeated calls accumulate.
        damage += level;
    }

    public override bool TrySkill(out float cooldown)
    {
        // The cooldown is written before any target check, so callers receive it even when the
        // method returns false.
        cooldown = attributeController.CalculateCooldown(cooldownAttribute);

        // `range` only decides whether the skill fires; `radius`, which MultiplyRadius can scale,
        // decides who is hit.
        if (!TargetSelectionHelper.GetClosestUnitInRadius(
                transform.position, range, out EntityController closestEnemy, entity.Team
            ))
        {
            return false;
        }

        if (!TargetSelectionHelper.GetAllUnitsInRadius(
                transform.position,
                radius,
                out List<EntityController> hitEnemies,
                entity.Team
            ))
        {
            return false;
        }

        // Flat damage is combined with the owner's "dmg" attribute once, and that same total is
        // applied to every unit hit.
        float totalDmg = (damageAttribute + attributeController.GetAttribute("dmg")).Value;
        foreach (EntityController hitEnemy in hitEnemies)
        {
            hitEnemy.GetComponent<Health>()?.TakeDamage(new DamagePayload(totalDmg, entity));
        }

        if (meleeFX)
        {
            GameObject clone = Instantiate(meleeFX, transform.position, Quaternion.identity);
            clone.transform.localScale *= radius;

            // The effect's right axis is aimed at the first unit in the hit list, which need not
            // be the closest one the graphics turn toward below.
            clone.transform.right = hitEnemies[0].transform.position - clone.transform.position;
        }

        if (meleeSFX)
        {
            Audio.SoundManager.Play(meleeSFX, AudioVolumes.EffectVolume);
        }

        graphicsContainer.LookAt(closestEnemy.transform, 2f);

        OnSkillActivated?.Invoke();

        return true;
    }
}
