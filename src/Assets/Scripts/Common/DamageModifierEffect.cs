/*
 * Gives a target a timed damage-modifier buff. The base strength and duration come from serialized
 * fields in Awake. LoadAttributes can then replace them with level- and attribute-scaled values.
 * Activate copies the current values into a fresh DamageModifierBuff on each call.
 */
using UnityEngine;

public class DamageModifierEffect : EffectBase {
    /// <summary>
    /// Base damage factor, used as-is until LoadAttributes adds the per-level bonus.
    /// </summary>
    [SerializeField] private float damageFactor = 50;

    [SerializeField] private float damageFactorLevel = 25;
    [SerializeField] private float duration = 6;

    /// <summary>
    /// The enum id is used only when buffIdNew is left empty.
    /// </summary>
    [SerializeField] private BuffId buffId = BuffId.DmgUp;

    [SerializeField] private string buffIdNew = "";
    [SerializeField] private Sprite buffIcon;

    private AttributeValue durationAttribute = new AttributeValue();
    private AttributeValue damageAttribute = new AttributeValue();

    private void Awake() {
        durationAttribute = new AttributeValue(duration);
        damageAttribute = new AttributeValue(damageFactor);
        // An empty string falls back to the enum name, so the buff always carries a non-empty id.
        if (buffIdNew == "") {
            buffIdNew = buffId.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if(!target) return;
        // The target must have a BuffController, because the result of GetComponent is used
        // without a check.
        target.GetComponent<BuffController>().ReceiveBuff(new DamageModifierBuff(damageAttribute.Value, durationAttribute.Value, buffIcon, buffIdNew), owner);
    }

    public override void LoadAttributes(AttributeController attributeController) {
        durationAttribute = new AttributeValue(duration) + attributeController.GetAttribute("duration");
        // The factor grows linearly with level: with 50 base and 25 per level, level 2 gives 50 +
        // 25 * 2 = 100.
        damageAttribute = new AttributeValue(damageFactor + damageFactorLevel * attributeController.GetLevel());
    }
}
