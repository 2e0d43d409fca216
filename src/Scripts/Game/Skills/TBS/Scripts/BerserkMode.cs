/*
 * Turns accumulated damage into a timed berserk state. TakeDamage, hooked into the health's
 * pre-damage chain, adds each positive hit to a meter shown on the casting bar. When the meter
 * reaches damageToBerserk, it hooks Immortal, adds an attack-speed buff, swaps visuals, grows the
 * body, applies self effects and starts BerserkEnd. BerserkEnd undoes this after duration, heals,
 * and holds a cooldown during which no damage is counted. isBerserk and isCooldown gate
 * accumulation, and each handler is added and removed with the same pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FM.FloatingText;
using Lean.Localization;
using Audio;

public class BerserkMode : MonoBehaviour
{
    [SerializeField]
    private Sprite berserkMode;

    [SerializeField]
    private AudioClip berserkSFX;

    [SerializeField]
    private AudioClip unberserkSFX;

    [SerializeField]
    private float berserkCooldownFactor = 3;

    [SerializeField]
    private int damageToBerserk = 15;

    [SerializeField]
    private Sprite buffIcon;

    [SerializeField]
    private Sprite buffIconCooldown;

    [SerializeField]
    private float cooldown = 7f;

    [SerializeField]
    private float duration;

    [SerializeField]
    private float durationPerLevel;

    [SerializeField]
    private float growFactor = 1.5f;

    [SerializeField]
    private int healOnBerserk = 10;

    [SerializeField]
    private List<GameObject> berserkDisabledObjects = new List<GameObject>();

    [SerializeField]
    private List<GameObject> berserkEnableObjects = new List<GameObject>();

    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    private float damageTaken;

    private bool undyingText;

    private bool isBerserk;

    private bool isCooldown;

    private AttributeController attributeController;

    private EntityController entityController;

    private BuffController buffController;

    private GraphicsContainer graphicsContainer;

    private Health health;

    private Sprite normalMode;

    private SkillController skillController;
    private CastingBar castingBar;


    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        health = gameObject.GetComponentPlugged<Health>();
        skillController = gameObject.GetComponentPlugged<SkillController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        entityController = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        // The starting body sprite is kept so BerserkEnd can restore it.
        normalMode = graphicsContainer.BodySpriteRenderer.sprite;
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
    }

    private void UpdateMeter(float value)
    {
        castingBar.SetValue(damageTaken / damageToBerserk);
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Must run only once, because SetLevel adds to the serialized values and a second call
        // would add the level bonus again.
        SetLevel(attributeController.GetLevel());
    }

    private void OnEnable()
    {
        health.OnBeforeDamageDealt += (10, TakeDamage);
    }

    private void OnDisable()
    {
        health.OnBeforeDamageDealt -= (10, TakeDamage);
    }

    private void SetLevel(int level)
    {
        duration += level * durationPerLevel;
        // Example: level 2 with the defaults gives a growFactor of 1.5 + 2 × 0.15 = 1.8.
        growFactor += level * .15f;
    }

    private DamagePayload TakeDamage(DamagePayload payload)
    {
        // During berserk and its cooldown, hits pass unchanged and add nothing to the meter.
        if (isCooldown || payload.Value <= 0 || isBerserk) return payload;

        damageTaken += payload.Value;

        if (damageTaken >= damageToBerserk)
        {
            StartCoroutine(BarDuringBerserk());
            // A lethal triggering hit is cut so that 1 health remains: with 4 health, a hit of 6
            // becomes 3.
            if (health.GetCurrent() <= payload.Value) payload.Value = health.GetCurrent() - 1f;
            // Immortal stays hooked until BerserkEnd removes it after duration.
            health.OnBeforeDamageDealt += (-10, Immortal);
            damageTaken = 0;
            undyingText = true;
            isBerserk = true;
            skillController.Refresh(true);
            buffController.ReceiveBuff(new AttackSpeedModifierBuff(berserkCooldownFactor, duration, buffIcon, "AtkSpeedBerserk"), null);
            foreach (var t in berserkDisabledObjects) t.SetActive(false);
            foreach (var t in berserkEnableObjects) t.SetActive(true);
            graphicsContainer.BodySpriteRenderer.sprite = berserkMode;
            StartCoroutine(BerserkEnd());
            GrowOperation();
            SoundManager.Play(berserkSFX, AudioVolumes.EffectVolume, false);
            FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo()
            {
                Color = transform.root.GetComponentInChildren<GraphicsContainer>().MainColor,
                Lifetime = 1.2f,
                Speed = 1f,
                Size = 6,
                Text = LeanLocalization.GetTranslationText("Berserk!"),
                Position = transform.position
            }, false);

            foreach (var effect in effects)
            {
                effect.LoadAttributes(attributeController);
                // Each effect uses this entity as both target and owner.
                effect.Activate(entityController, entityController, entityController.gameObject);
            }

            return payload;
        }

        // Example: 9 of the 15 damage needed shows 0.6.
        castingBar.SetValue(damageTaken / damageToBerserk);

        return payload;
    }

    private DamagePayload Immortal(DamagePayload payload)
    {
        // Hits below current health pass unchanged; a hit equal to or above it counts as lethal.
        if (payload.Value <= 0 || health.GetCurrent() > payload.Value) return payload;

        // undyingText is set at each berserk start, so this text shows at most once per berserk.
        if (undyingText)
        {
            undyingText = false;
            FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo()
            {
                Color = graphicsContainer.MainColor,
                Lifetime = 1.2f,
                Speed = 1f,
                Size = 6,
                Text = LeanLocalization.GetTranslationText("Undying!"),
                Position = transform.position
            }, false);
        }

        // Health is pinned to 1 and the hit is zeroed, so this hit leaves the entity at 1 health.
        health.SetCurrent(1f, false);

        payload.Value = 0;

        return payload;
    }

    private void GrowOperation(bool reverse = false)
    {
        // Growing multiplies the current scale by growFactor and reversing divides it, over 0.2 s,
        // so the two cancel if growFactor is unchanged between them.
        graphicsContainer.transform.DOScale(reverse ? graphicsContainer.transform.localScale / growFactor : graphicsContainer.transform.localScale * growFactor, .2f)
            .SetEase(Ease.OutBounce);
    }

    private IEnumerator BerserkEnd()
    {
        yield return new WaitForSeconds(duration);
        health.OnBeforeDamageDealt -= (-10, Immortal);
        isBerserk = false;

        GrowOperation(true);

        // The heal combines the healOnBerserk base with the owner's "heal" attribute.
        var healAmount = new AttributeValue(healOnBerserk, 0) + attributeController.GetAttribute("heal");

        health.TakeHeal(new DamagePayload(healAmount.Value, entityController));

        graphicsContainer.BodySpriteRenderer.sprite = normalMode;
        foreach (var t in berserkDisabledObjects) t.SetActive(true);
        foreach (var t in berserkEnableObjects) t.SetActive(false);
        isCooldown = true;
        SoundManager.Play(unberserkSFX, AudioVolumes.EffectVolume, false);
        buffController.ReceiveBuff(new EmptyBuff("BerserkCooldown", buffIconCooldown, cooldown), entityController);
        // isCooldown blocks accumulation for the whole cooldown, and the meter restarts from 0
        // afterwards.
        yield return new WaitForSeconds(cooldown);
        isCooldown = false;
        damageTaken = 0;
    }
    private IEnumerator BarDuringBerserk()
    {
        castingBar.SetValue(1);
        castingBar.SetColor(Color.red);
        // The bar drains from 1 to 0 over duration: with duration 8, it shows 0.75 after 2 s.
        var time = duration;
        while (time > 0)
        {
            time -= Time.deltaTime;
            castingBar.SetValue(time / duration);
            yield return null;
        }
        castingBar.SetValue(0);
        castingBar.SetColor(Color.white);
    }
}
