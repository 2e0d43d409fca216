/*
 * Turns damage dealt to the hollowdeer into reward points instead of health loss. A pre-damage
 * hook adds each positive hit to a running total, zeroes the hit and shows it as floating points.
 * Each crossed quarter of the target raises the tier, recolors the bar and plays an effect.
 * Reaching the target, or dying while Status is still 0, completes the run. On death the tier
 * picks which item is instantiated into the bag. The movement script sets Status to 2 on timeout.
 */
using System;
using UnityEngine;
using FM.FloatingText;

public class HollowdeerDamageCounter : MonoBehaviour
{
    [SerializeField]
    private BaseSkill autoDeleteSkill;
    [SerializeField]
    private EffectBase audioEffect;
    public int Status { get; set; }
    private Health health;
    private EntityController entityController;
    private CastingBar castingBar;
    private float maxRewardDamage = 30f;
    private float rewardDamagePerLayer = 20f;
    private float totalDamageTaken;
    private float nextTier;
    private int maxTiers = 4;
    private int currentTier;
    private Color currentTierColor = Color.yellow;
    private bool finished;

    private void Awake()
    {
        // The target grows with the layer: 30 plus 20 per layer, with the per-layer amount doubled
        // past layer 5. For example, layer 3 gives 90 and layer 6 gives 270.
        maxRewardDamage += rewardDamagePerLayer * MapGlobalInfo.actualLayer * (MapGlobalInfo.actualLayer > 5 ? 2 : 1);
        entityController = gameObject.GetComponentPlugged<EntityController>();
        health = gameObject.GetComponentPlugged<Health>();
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
        health.OnBeforeDamageDealt += OnDamageTaken;
        health.OnDiedEvent += OnDeath;
    }

    private void UpdateMeter()
    {
        if (totalDamageTaken >= maxRewardDamage)
        {
            Completed();
            return;
        }
        castingBar.SetValue(totalDamageTaken / maxRewardDamage);
    }

    private DamagePayload OnDamageTaken(DamagePayload payload)
    {
        // Negative payloads pass through unchanged and earn no points.
        if (payload.Value < 0f)
        {
            return payload;
        }
        if (finished)
        {
            // After completion each positive hit is zeroed without being counted.
            payload.Value = 0f;
            return payload;
        }
        totalDamageTaken += payload.Value; 
        if (totalDamageTaken >= nextTier)
        {
            // One large hit can cross several tiers. With a 90 target the step is floor(90/4) =
            // 22, so a first hit of 50 crosses 0, 22 and 44, leaving currentTier at 3 and nextTier
            // at 66.
            while (totalDamageTaken >= nextTier)
            {
                if (currentTier > maxTiers)
                {
                    break;
                }
                nextTier += Mathf.Floor(maxRewardDamage / maxTiers);
                // The color comes from the tier before the increment, so crossing the initial 0
                // threshold paints the common color.
                currentTierColor = currentTier switch
                {
                    0 => ColorManager.Instance.GetKeyColor("common"),
                    1 => ColorManager.Instance.GetKeyColor("rare"),
                    2 => ColorManager.Instance.GetKeyColor("epic"),
                    3 => ColorManager.Instance.GetKeyColor("legendary"),
                    4 => ColorManager.Instance.GetKeyColor("unique"),
                    _ => Color.black,
                };
                castingBar.SetColor(currentTierColor);
                currentTier++;
                audioEffect.Activate(entityController, entityController, gameObject);
            }
        }
        UpdateMeter();
        DamageNumbers(payload.Value);
        // Zeroed after display, so the points are shown but health takes no damage.
        payload.Value = 0f;
        return payload;
    }

    private void DamageNumbers(float damage)
    {
        FloatingTextInfo floatingTextInfo = new FloatingTextInfo() { Color = currentTierColor, Lifetime = 4f, Speed = 2f, Size = 5, Text = "+" + Mathf.Floor(damage).ToString() + " points", Position = transform.position};
        if (GlobalOptions.Instance.damageNumbers)
        {
            FMFloatingTextSpawner.Instance.Spawn(floatingTextInfo, true);
        }
    }

    private void Completed()
    {
        Status = 1;
        castingBar.SetValue(1f);
        finished = true;
        entityController.Type = EntityType.NoType;
        // Sets the tier past the last threshold, so the death reward uses the case for 5.
        currentTier = maxTiers + 1;
        currentTierColor = ColorManager.Instance.GetKeyColor("unique");
        FloatingTextInfo floatingTextInfo = new FloatingTextInfo() { Color = currentTierColor, Lifetime = 4f, Speed = 1.2f, Size = 10, Text = "Full Prize!", Position = transform.position + Vector3.down };
        FMFloatingTextSpawner.Instance.Spawn(floatingTextInfo, false);
        autoDeleteSkill?.TrySkill(out _);
    }

    private void OnDeath(Health health)
    {
        if (Status == 0)
        {
            Completed();
        }
        // Tiers 0 and 1 share an item, and any tier above 5 falls back to the same item as 5.
        ItemData prefab = currentTier switch
        {
            0 => ItemManager.Instance.GetItem(101),
            1 => ItemManager.Instance.GetItem(101),
            2 => ItemManager.Instance.GetItem(102),
            3 => ItemManager.Instance.GetItem(103),
            4 => ItemManager.Instance.GetItem(104),
            5 => ItemManager.Instance.GetItem(105),
            _ => ItemManager.Instance.GetItem(105),
        };
        // Instantiates a copy of the item asset under the bag's holder before granting it.
        ItemData reward = Instantiate(prefab, BagData.Instance.ItemHolder);
        BagData.Instance.GainReward(reward);
    }
}
