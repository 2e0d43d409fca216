/*
 * A skill that fires a DummyProjectile at the closest unit within Range. Injector components on
 * the same object can supply its movement and hit rules through ChangeMovement and ChangeTargeter.
 * Start applies the owner's level, which lowers Cooldown and picks a projectile sprite, then
 * stores Cooldown in CooldownAttribute. TrySkill launches the projectile with the effect list
 * after loading each effect's attributes, and TrySkill reports the cooldown to use.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Object = UnityEngine.Object;

public class ProjectileSkill : BaseSkill, IInjectorReceiver, IEffect
{
    [SerializeField] protected float Cooldown = 1f;
    [SerializeField] protected float CooldownReductionPerLevel;
    [SerializeField] protected DummyProjectile DummyProjectilePrefab;
    /// <summary>
    /// Effects received through ReceiveEffect are added here and go on every later projectile.
    /// </summary>
    [SerializeField] protected List<EffectBase> ProjectileEffects;
    [SerializeField] protected Sprite[] ProjectileSprites;
    [SerializeField] protected float Range;
    
    [Range(0, 1f)] [SerializeField] protected float SoundFXVolume = 1;
    [SerializeField] protected AudioClip SoundFX;
    protected readonly AttributeValue CooldownAttribute = new AttributeValue();
    protected AttributeController AttributeController;

    protected EntityController Entity;
    protected GraphicsContainer GraphicsContainer;

    protected Sprite ProjectileSpriteReplacement;
    /// <summary>
    /// Null unless an injector registers. Launch then gets null for that strategy.
    /// </summary>
    protected ProjectileMoveInjector Move;
    protected ProjectileTargeterInjector Targeter;

    public void ReceiveEffect(EffectBase newEffect)
    {
        ProjectileEffects.Add(newEffect);
    }

    public void ChangeMovement(ProjectileMoveInjector injector)
    {
        Move = injector;
    }

    public void ChangeTargeter(ProjectileTargeterInjector injector)
    {
        Targeter = injector;
    }

    private void Awake()
    {
        Entity = gameObject.GetComponentPlugged<EntityController>();
        GraphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        AttributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    protected override void Start()
    {
        base.Start();
        // SetLevel runs before Cooldown is copied into CooldownAttribute, so the level's reduction
        // is in the stored value.
        if (AttributeController)
        {
            SetLevel(AttributeController.GetLevel());
        }
        CooldownAttribute.Flat = Cooldown;
    }

    public void SetLevel(int level)
    {
        if (level < 0)
            return;
        
        // Each call subtracts again from the current Cooldown. For example, 1 minus 2 × 0.1 gives
        // 0.8.
        Cooldown -= level * CooldownReductionPerLevel;

        if (ProjectileSprites.Length == 0)
            return;
        // The level picks a sprite, clamped to the last one. For example, level 4 with three
        // sprites uses index 2.
        ProjectileSpriteReplacement = ProjectileSprites[Mathf.Min(level, ProjectileSprites.Length - 1)];
    }

    public override bool TrySkill(out float cooldown)
    {
        // The cooldown output is set even when no target is found and the method returns false.
        cooldown = AttributeController ? AttributeController.CalculateCooldown(CooldownAttribute) : Cooldown;

        // The owner's team is passed to the search; without a unit in Range nothing is spawned.
        if (!TargetSelectionHelper.GetClosestUnitInRadius(transform.position, Range, out var enemy, Entity.Team))
        {
            return false;
        }

        var projectile = Object.Instantiate(DummyProjectilePrefab, transform.position, Quaternion.identity);
        projectile.gameObject.SetActive(true);

        if (SoundFX)
            Audio.SoundManager.Play(SoundFX, SoundFXVolume * AudioVolumes.EffectVolume);

        if (ProjectileSpriteReplacement)
        {
            projectile.SetSprite(ProjectileSpriteReplacement);
        }

        // Effects get their attribute values before Launch hands them to the projectile.
        LoadAttributes();
        
        projectile.Launch(enemy, Entity, ProjectileEffects, Move?.GetMove(), Targeter?.GetTargeter());
        // The projectile's EntityController is linked to the owner's team.
        projectile.GetComponent<EntityController>().LinkTeam(Entity);
        GraphicsContainer.LookAt(enemy.transform, 2);
        GraphicsContainer.AttackAnimation();
        OnSkillActivated?.Invoke();
        return true;
    }

    protected void LoadAttributes()
    {
        if (!AttributeController) return;
        foreach (var effect in ProjectileEffects)
        {
            effect.LoadAttributes(AttributeController);
        }
    }
}
