/*
 * Holds a unit's current and maximum HP. Damage and heals pass through PriorityConverter pipelines
 * before they are applied, and are recorded to ProgressManager and shown as floating numbers. Max
 * HP is recomputed from the base value, per-level gain and the "hp" attribute in Awake, in Start
 * and on every "hp" attribute change, keeping the same percentage. OnChangedEvent carries the
 * amount lost as a positive value and heals as negative values; health bars listen to it. Die runs
 * at most once per object, guarded by the dead flag.
 */
using System;
using Audio;
using DG.Tweening;
using FM.FloatingText;
using BRAVETOR.Utilities;
using UnityEngine;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class Health : MonoBehaviour
{
    [SerializeField] private float max = 20;
    [SerializeField] private float hpPerLevel = 5f;
    [SerializeField] private ParticleSystem deathParticles;
    [SerializeField] private AudioClip deathSFX;
    [SerializeField] private float totalMaxHealth;
    [SerializeField] private float current;
    [SerializeField] private bool hideDontKill;
    [SerializeField] private bool screenShakeOnDeath = true;
    [SerializeField] private Transform damageSpawnPoint;
    public bool IsHero;
    private bool dead;

    private AttributeController attributeController;
    private GraphicsContainer graphicsContainer;
    private Color mainColor;
    private EntityController entityController;
    
    public event Action<float> OnChangedEvent;
    public event Action<Health> OnDiedEvent;
    
    /// <summary>
    /// Modifier pipelines keyed by priority. Awake registers armor at 0 for damage, and for heals a
    /// bonus at 0 and a reduction at -1.
    /// </summary>
    public PriorityConverter<DamagePayload> OnBeforeDamageDealt = new PriorityConverter<DamagePayload>();
    public PriorityConverter<DamagePayload> OnBeforeHealDealt = new PriorityConverter<DamagePayload>();

    private FloatingTextInfo floatingText = new()
    {
        Color = Color.white, Lifetime = 2, Speed = 2, Size = 4
    };


    void Awake()
    {
        totalMaxHealth = max;
        current = max;

        entityController = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = GetComponent<GraphicsContainer>();
        attributeController = GetComponent<AttributeController>();
        mainColor = graphicsContainer.MainColor;
        
        UpdateHealth();

        //Reduce damage considering armor 
        OnBeforeDamageDealt += (0, payload =>
            {
                var causeDamage = payload.Value > 0;
                //compute armor equation
                var armor = attributeController.GetAttribute("armor").Value;
                // Armor saturates towards a full reduction. Armor 5 gives 0.2 × 5 / (1 + 1) = 0.5,
                // halving damage, while armor -5 gives -0.5, raising damage by half.
                var reduceFactor = .2f * armor / (1 + .2f * Mathf.Abs(armor));

                payload.Value *= (1 - reduceFactor);

                if (causeDamage)
                {
                    // After armor, any positive hit still deals at least 1.
                    payload.Value = Mathf.Max(1, payload.Value);
                }

                return payload;
            }
        );

        OnBeforeHealDealt += (0, payload =>
            {
                // Heals with no owner, or self-heals, get no bonus; otherwise the receiving unit's
                // own "heal" attribute is added.
                if (!payload.Owner || payload.Owner == entityController) return payload;
                
                AttributeValue healBonus = attributeController.GetAttribute("heal");
                payload.Value += healBonus;
                
                return payload;
            }
        );
        
        //Apply heal reduction
        OnBeforeHealDealt += (-1, payload =>
            {
                AttributeValue damageOnHeal = attributeController.GetAttribute("healReduction");
                // The receiving unit's "healReduction" attribute is added to the heal amount.
                payload.Value += damageOnHeal;
                
                return payload;
            }
        );
    }

    private void Start()
    {
        UpdateHealth();
    }
    
    private void OnEnable()
    {
        attributeController.OnAttributeChange += UpdateHealth;
    }
    
    private void OnDisable()
    {
        attributeController.OnAttributeChange -= UpdateHealth;
    }
    
    public DamagePayload TakeDamage(DamagePayload damagePayload)
    {
        // Zero or negative damage is ignored before any stats are recorded.
        if (damagePayload.Value <= 0) return damagePayload;

        if (entityController)
        {
            // Stats record the amount before armor and modifiers.
            ProgressManager.Instance.DamageTakenAddValue(entityController.GetPartyDataPosition(), damagePayload.Value);
        }

        if (damagePayload.OwnerPosition != -1)
        {
            ProgressManager.Instance.DamageDeltAddValue(damagePayload.OwnerPosition, damagePayload.Value);
            AchievementManager.Instance?.TriggerDamageDelt((int) damagePayload.Value);
        }

		damagePayload.Target = entityController;
		damagePayload = OnBeforeDamageDealt.Invoke(damagePayload);
        if (damagePayload.Value <= 0) return damagePayload;
        
        SpawnFloatingText(damagePayload.Value);
        // A non-lethal hit leaves 1 HP. With 8 HP and 12 damage, the reported amount becomes 7 and
        // HP becomes 1.
        if (!damagePayload.IsLethal && damagePayload.Value >= current)
        {
            damagePayload.Value = current - 1;
            current = 1;
        }
        else current -= damagePayload.Value;

        OnChangedEvent?.Invoke(damagePayload.Value);

        // Reaching zero clamps HP at 0 and triggers death with the attacker's position for
        // achievements.
        if (current <= 0)
        {
            AchievementManager.Instance?.TriggerUnityKilled(gameObject, damagePayload.OwnerPosition);

            current = 0;
            Die();
        }

        return damagePayload;
    }

    public DamagePayload TakeHeal(DamagePayload payload)
    {
        // Untagged entities only; the same tag is checked by HealEffect before it calls here.
        if (entityController.IsOfTag("noheal")) return payload;
        if (payload.Value <= 0) return payload;
        
        // Modifiers can lower the heal to zero or below, which then cancels it.
        payload = OnBeforeHealDealt.Invoke(payload);
        if (payload.Value <= 0) return payload;

        if (payload.OwnerPosition != -1)
        {
            ProgressManager.Instance.HealTotalAddValue(payload.OwnerPosition, payload.Value);
        }

        current += payload.Value;
        // Heals never exceed the current maximum.
        if (current > totalMaxHealth) current = totalMaxHealth;
        
        SpawnFloatingText(-payload.Value);
        // A negative value tells listeners this was a heal.
        OnChangedEvent?.Invoke(-payload.Value);
        
        return payload;
    }

    /// <summary>
    /// Sets both values to full. The next "hp" attribute change recomputes the maximum from the
    /// base value while keeping the percentage.
    /// </summary>
    public void SetHealth(float value)
    {
        totalMaxHealth = value;
        current = value;
    }
    
    public float GetPercentage()
    {
        // A zero maximum counts as full health, which also avoids dividing by zero.
        if (totalMaxHealth == 0) return 1;
        return current / totalMaxHealth;
    }

    public void RemovePercentage(float amount, bool useCurrentHP = false, bool isLethal = true)
    {
        float newPercentage;
        if (useCurrentHP)
        {
            // From 80% with amount 0.25: relative to current HP gives 60%; otherwise the flat path
            // gives 55%.
            newPercentage = Mathf.Max(0, GetPercentage() * (1 - amount));
        }
        else
        {
            newPercentage = Mathf.Max(0, GetPercentage() - amount);
        }

        var currentClone = current;
        var maxHP = totalMaxHealth * newPercentage;
        // If the drop would be under 1 HP, exactly 1 is removed instead: 50 toward a target of
        // 49.5 becomes 49.
        if (current - maxHP < 1) current--;
        else current = maxHP;
        // if current is lower it means we took damage
        currentClone -= current;

        // By now currentClone holds the HP lost, which is shown and sent as a positive change.
        SpawnFloatingText(currentClone);
        OnChangedEvent?.Invoke(currentClone);

        if (current > 0) return;

        // A non-lethal removal that empties HP leaves the unit at 1.
        if (!isLethal)
        {
            current = 1;
            return;
        }

        AchievementManager.Instance?.TriggerUnityKilled(gameObject); //we don;t track damage source for this

        current = 0;
        Die();
    }

    public void AddPercentage(float amount)
    {
        // The new percentage is capped at full: 40% plus 0.3 gives 70%.
        var newPercentage = Mathf.Min(GetPercentage() + amount, 1);

        var currentClone = current;
        var maxHP = totalMaxHealth * newPercentage;
        current = maxHP;
        
        if (current > totalMaxHealth) current = totalMaxHealth;
        // if current is lower it means we took damage
        currentClone -= current;

        // Nothing is shown or raised unless HP actually went up.
        if (currentClone >= 0) return; 

        SpawnFloatingText(currentClone);
        OnChangedEvent?.Invoke(currentClone);
    }

    public float GetMax() => totalMaxHealth;
    
    
    /// <summary>
    /// To Be used on DEBUG or on the Editor, doesn't check anything 
    /// </summary>
    /// <param name="value">by default is percentage, use "isPercentage" False to use raw hp</param>
    public void SetCurrent(float value, bool isPercentage = true)
    {
        // The percentage form is not clamped, unlike the raw form.
        if (isPercentage) current = totalMaxHealth * value;
        else current = Mathf.Clamp(value, 0, totalMaxHealth);
    }
    
    public float GetCurrent() => current;
    
    private void UpdateHealth(string updatedValue = "hp")
    {
        // Only changes keyed "hp" affect the maximum; other attribute changes are ignored.
        if (updatedValue != "hp") return;

        var currentPercentage = GetPercentage();

        // Base 20, 5 per level at level 2, and an "hp" attribute of 3 gives 33.
        var newFinal = max + hpPerLevel * attributeController.GetLevel() + attributeController.GetAttribute("hp");

        totalMaxHealth = newFinal;
        // A result below the base maximum is floored at 5, so a result of 3 with a base of 20
        // becomes 5.
        if (totalMaxHealth < max) totalMaxHealth = Mathf.Max(5, totalMaxHealth);
        
        // The percentage is kept: 10 of 20 HP becomes 15 of 30.
        current = totalMaxHealth * currentPercentage;
    }

    private void SpawnFloatingText(float damageValue)
    {
        if (!GlobalOptions.Instance.damageNumbers) return;

        // Flooring rounds heals away from zero: -3.5 becomes -4 and shows as a green 4, while 9.9
        // shows as a white 9.
        var damageInt = Mathf.FloorToInt(damageValue);

        // Heals show green, hits of 10 or more show large red text with "!", and anything else
        // shows small white text.
        floatingText = damageInt switch
        {
            < 0 => new()
            {
                Color = Color.green, Lifetime = 2, Speed = 2, Size = 4, Text = (damageInt * -1).ToString()
            },
            >= 10 => new()
            {
                Color = Color.red, Lifetime = 2, Speed = 2, Size = 8, Text = damageInt + "!"
            },
            _ => new()
            {
                Color = Color.white, Lifetime = 2, Speed = 2, Size = 4, Text = damageInt.ToString()
            }
        };

        // if damageSpawnPoint is null, use entity position instead
        if (damageSpawnPoint != null)
        {
            floatingText.Position = damageSpawnPoint.position;
        }else
        {
            floatingText.Position = transform.position;
        }
        
        FMFloatingTextSpawner.Instance.Spawn(floatingText, true);
    }

    public void Die()
    {
        // Repeat calls are ignored, so death effects and events happen once.
        if (dead) return;
        dead = true;
        
        OnDiedEvent?.Invoke(this);

        if (DeathTriggerManager.Instance)
        {
            DeathTriggerManager.Instance.Trigger(this);
        }

        if (deathParticles)
        {
            var particles = Instantiate(deathParticles, transform.position, Quaternion.identity);

            var mainPart = particles.main;
            mainPart.startColor = mainColor;

            // The particle object removes itself once its main duration has passed.
            Destroy(particles.gameObject, particles.main.duration);
        }

        if (deathSFX) SoundManager.Play(deathSFX, AudioVolumes.EffectVolume);

        // A hero's death briefly slows time and lowers the music pitch.
        if (IsHero)
        {
            HelperExtras.Slow(.15f, .8f);
            MusicManager.Pitch = 0.8f;
            MusicManager.SetPitch(1, .8f);
        }
        if(screenShakeOnDeath) HelperExtras.Shake(1, 1, .2f);

        // Instead of being destroyed at once, the object is hidden, moved away and destroyed after
        // 20 seconds.
        if (hideDontKill)
        {
            gameObject.SetActive(false);
            transform.position = Vector3.one * 99;
            
            Destroy(gameObject, 20f);
            
            return;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Inspector context-menu entries that apply fixed damage or death for testing.
    /// </summary>
    [ContextMenu("Take 10 damage")]
    void DebugDamage10()
    {
        TakeDamage(new DamagePayload(10));
    }

    [ContextMenu("Take 100 damage")]
    void DebugDamage100()
    {
        TakeDamage(new DamagePayload(100));
    }

    [ContextMenu("Take 1000 damage")]
    void DebugDamage1k()
    {
        TakeDamage(new DamagePayload(1000));
    }

    [ContextMenu("Take 999999 damage")]
    void DebugDamageALot()
    {
        TakeDamage(new DamagePayload(999999));
    }

    [ContextMenu("Just Die!")]
    void DebugDie()
    {
        Die();
    }
}
