/*
 * Runs a summoning skill that keeps up to SummonCap summons alive. TrySkill summons while below
 * the cap and the inner timer has passed. The cooldown it returns is short between summons and
 * full once the cap is reached. Each summon appears after a delay, with an optional spawn effect,
 * on the caster's team and level. When a summon dies at full cap, an inner cooldown starts and
 * OnSummonDieFirst reports its length. Subclasses change only where summons appear, through
 * SummonBehaviour, and must increment SummonActive for every summon they schedule.
 */
using System;
using System.Collections;
using Audio;
using UnityEngine;
using UnityEngine.Serialization;
using Utility;

public class SummonSkill : BaseSkill
{
    [SerializeField]
    private float cooldown = 1f;
    [SerializeField]
    private AttributeValue cooldownBetween = new AttributeValue(0.5f);
    [SerializeField]
    private float innerCooldown = 5f;

    [SerializeField] private Color overrideColor = Color.clear;
    [FormerlySerializedAs("summonCap")]
    [SerializeField] protected int SummonCap = 2;
    [SerializeField] private int summonCapPerLevel = 1;
    [SerializeField] private float summonDelay = 0.5f;
    [FormerlySerializedAs("summonRadius")]
    [SerializeField] protected float SummonRadius = 1f;
    [SerializeField] private FadeAndDie spawnEffect;
    [SerializeField] private EntityController summonPrefab;
    [SerializeField] private AudioClip summonSFX;
    [Range(0f, 1f)]
    [SerializeField]
    private float              summonSFXVolume = 0.5f;
    [SerializeField]
    protected GraphicsContainer graphicsContainer;

    /// <summary>
    /// Raised with the inner cooldown length when a summon dies while the count is at the cap.
    /// </summary>
    public  Action<float> OnSummonDieFirst;
    private float         timer;
    /// <summary>
    /// Counts summons that are scheduled or alive. It goes up when a summon is scheduled, before
    /// the delayed spawn, and down on death.
    /// </summary>
    protected  int         SummonActive;
    private AttributeController attributeController;

    protected EntityController entity;
    private Vector2 screenBounds;
    private readonly AttributeValue cooldownAttribute = new AttributeValue();
    private readonly AttributeValue innerCooldownAttribute = new AttributeValue();

    protected virtual void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        gameObject.GetComponentPlugged<Health>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    protected override void Start()
    {
        base.Start();
        
        // SetLevel adds to SummonCap, so each further call raises the cap again.
        SetLevel(attributeController.GetLevel());

        // The serialized floats are copied into the attribute values that CalculateCooldown
        // scales.
        innerCooldownAttribute.Flat = innerCooldown;
        cooldownAttribute.Flat = cooldown;
    }

    public void SetLevel(int level)
    {
        SummonCap += level * summonCapPerLevel;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        
        // timer is 0 until a capped summon dies, so summoning is only held back by the inner
        // cooldown after that.
        if (SummonActive < SummonCap && timer <= Time.time)
        {
            SummonBehaviour();
            
            // With a cap of 3, the first two casts return the scaled cooldownBetween, and the
            // third, which fills the cap, returns the full cooldown.
            cooldown = attributeController.CalculateCooldown(
              SummonActive == SummonCap
                ? cooldownAttribute
                : cooldownBetween
            ) ;
            
            OnSkillActivated?.Invoke();
            
            return true;
        }

        return false;
    }

    protected virtual void SummonBehaviour()
    {
        var position = CombatSpawner.Instance.ClampToScreen((Vector2)transform.position + UnityEngine.Random.insideUnitCircle * SummonRadius);
            
        StartCoroutine(SummonDelay(position));

        if (graphicsContainer)
        {
            graphicsContainer.LookAt(position);
        }

        SummonActive++;
    }

    /// <summary>
    /// The spawn effect shows during the wait. Color.clear means no override, so the caster's main
    /// color is used instead. The effect lasts half a second past the spawn.
    /// </summary>
    protected IEnumerator SummonDelay(Vector2 position)
    {
        if (spawnEffect)
        {
            var summonEffect = Instantiate(spawnEffect, position, Quaternion.identity);
            summonEffect.SetUp(overrideColor != Color.clear ? overrideColor : graphicsContainer.MainColor);
            summonEffect.Activate(summonDelay, summonDelay + 0.5f);
        }

        yield return new WaitForSeconds(summonDelay);

        Summon(position);
    }

    private void Summon(Vector2 position)
    {
        var summon =
              Instantiate(summonPrefab, position, Quaternion.identity);

        // Team and level are set before the summon is turned on.
        summon.LinkTeam(entity);

        var summonAttributeController = summon.GetComponent<AttributeController>();

        if (summonAttributeController)
        {
            summonAttributeController.SetLevel(attributeController.GetLevel());
        }

        summon.gameObject.SetActive(true);
        // Only summons with Health report their deaths. One without it keeps its slot in
        // SummonActive.
        if (summon.TryGetComponent<Health>(out var health))
        {
            health.OnDiedEvent += SummonDeath;
        }

        if (summonSFX)
        {
            SoundManager.Play(summonSFX, summonSFXVolume * AudioVolumes.EffectVolume);
        }
    }

    private void SummonDeath(Health a)
    {
        // Checked before the decrement, so only the first death from a full set starts the inner
        // cooldown. Later deaths below the cap do not reset it.
        if (SummonActive == SummonCap)
        {
            var innerCd = attributeController.CalculateCooldown(innerCooldownAttribute);

            timer = Time.time + innerCd;
            // The event is skipped if this component has already been destroyed, which Unity
            // reports as false here.
            if (this)
            {
                OnSummonDieFirst?.Invoke(innerCd);
            }
        }
        
        SummonActive--;
    }
}
