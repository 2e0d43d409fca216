/*
 * Skill that hits the closest unit in range found by the helper. Damage is a level-scaled base
 * plus the "dmg" attribute. It then turns the graphics toward the target, spawns an effect and
 * sound, and runs each hit effect with freshly loaded attributes. The base damage is fixed once in
 * Start from the level at that moment.
 */
using System.Collections.Generic;

using FormerlySerializedAs = UnityEngine.Serialization.FormerlySerializedAsAttribute;

using UnityEngine;
using Utility;

public class MeleeSkill : BaseSkill
{
    [SerializeField] private float cooldown = 2f;
    [SerializeField] private float damage = 1f;
    [SerializeField] private float damagePerLevel = 1f;
    [SerializeField] private float range = 1.5f;
    [SerializeField] [FormerlySerializedAs("onHitEffects")] [FormerlySerializedAs("OnHitEffects")] 
    protected List<EffectBase> HitEffects;
    [SerializeField] private GameObject meleeFX;
    [SerializeField] private AudioClip meleeSFX; 

    private AttributeController attributeController;
    EntityController entity;
    GraphicsContainer graphicsContainer;
    readonly AttributeValue cooldownAttribute = new AttributeValue();
    readonly AttributeValue damageAttribute = new AttributeValue();

    void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    protected override void Start()
    {
        base.Start();
        // The level is read only here, so later level changes do not alter base damage.
        SetLevel(attributeController.GetLevel());
        cooldownAttribute.Flat = cooldown;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    public override bool TrySkill(out float cooldown)
    {
        // The cooldown is computed before the target search, so it is reported even when nothing
        // is in range.
        cooldown = attributeController.CalculateCooldown(cooldownAttribute);

        if(!TargetSelectionHelper.GetClosestUnitInRadius(transform.position, range,
            out var target, entity.Team))
        {
            return false;
        }

        var damageInjector = attributeController.GetAttribute("dmg");
        // With damage 1, damagePerLevel 1 and level 3, the base Flat is 4 before the "dmg"
        // attribute is added.
        var output = damageAttribute + damageInjector;
        var payload = new DamagePayload(output.Value, entity);
        target.GetComponent<Health>().TakeDamage(payload);

        graphicsContainer.LookAt(target.transform, 2f);
        if (meleeFX)
        {
            var dashFXInst = Instantiate(meleeFX, transform.position, Quaternion.identity, null);
            // The effect is spawned unparented, with its right axis pointing at the target.
            dashFXInst.transform.right = target.transform.position - dashFXInst.transform.position;
        }

        if (meleeSFX)
        {
            Audio.SoundManager.Play(meleeSFX, AudioVolumes.EffectVolume);
        }

        // Effects load the caster's attributes once per hit, before any of them activate.
        LoadAttributes();
        foreach (EffectBase effect in HitEffects)
        {
            effect.Activate(target, entity, gameObject);
        }

        graphicsContainer.AttackAnimation();
        OnSkillActivated?.Invoke();

        return true;
    }

    private void SetLevel(int level)
    {
        // At level 0 the base is just damage.
        damageAttribute.Flat = damage + damagePerLevel * level;
    }

    private void LoadAttributes()
    {
        foreach (EffectBase effect in HitEffects)
        {
            effect.LoadAttributes(attributeController);
        }
    }
}
