/*
 * Deals a flat damage amount to a target's Health and reports the damage dealt to an attached
 * damage controller. Base damage comes from Damage, is rescaled by LoadAttributes or is replaced
 * by SetAbsoluteDamage.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DamageEffect : EffectBase
{
    [FormerlySerializedAs("damage")]
    [SerializeField]
    public float Damage;

    [FormerlySerializedAs("damagePerLevel")]
    [SerializeField]
    public float DamagePerLevel;

    private AttributeValue damageAttribute;
    private OnDamageController onDamageController;

    private void Awake()
    {
        // Logs a deprecation note for every object not named "OxygenDamage".
        if (gameObject.name != "OxygenDamage")
        {
            print("DEPRECATED DAMAGE AT: " + gameObject.name + " - " + gameObject.transform.root.gameObject.name);
        }

        damageAttribute = new AttributeValue(Damage, 0f);
        onDamageController = gameObject.GetComponentPlugged<OnDamageController>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        var health = target.GetComponent<Health>();
        if (!health) return;

        var payload = new DamagePayload(damageAttribute.Value, owner);
        // The payload returned by TakeDamage is what gets reported below.
        payload = health.TakeDamage(new DamagePayload(damageAttribute.Value, owner));

        if (onDamageController)
        {
            onDamageController.DamageCaused(payload.Value);
        }
    }

    /// <summary>
    /// Damage 10, DamagePerLevel 2 and level 3 give 16 flat, and the owner's "dmg" attribute is
    /// added to that.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
        damageAttribute = new AttributeValue(Damage + attributeController.GetLevel() * DamagePerLevel, 0f)
                          + attributeController.GetAttribute("dmg");
    }

    /// <summary>
    /// This value holds until the next LoadAttributes call overwrites it.
    /// </summary>
    public void SetAbsoluteDamage(float damage)
    {
        damageAttribute = new AttributeValue(damage, 0f);
    }
}
