/*
 * Sets up a DoTBuff from serialized values scaled by the owner's attributes. Awake sets unscaled
 * defaults. LoadAttributes adds a share of attack power and flat "dmg" to the damage, and the
 * "duration" attribute to the duration. Activate packs the current values into a new buff on each
 * call.
 */
using UnityEngine;

public class DoTEffect : EffectBase {
    [SerializeField] private float damage = 1;
    /// <summary>
    /// The percentage of the "ap" attribute that is added to per-tick damage.
    /// </summary>
    [SerializeField] private float damageScale = 35;
    [SerializeField] private float duration = 6;
    [SerializeField] private Sprite buffSprite;
    [SerializeField] private BuffId id;

    [SerializeField] private string buffIdNew = "";
    [SerializeField] private bool stackable = true;
    [SerializeField] private float tickDelay = 1;

    private AttributeValue damageAttribute;
    private AttributeValue durationAttribute;

    private void Awake() {
        durationAttribute = new AttributeValue(duration);
        damageAttribute = new AttributeValue(damage);
        // An empty string falls back to the enum name, so the buff always has an id.
        if (buffIdNew == "") {
            buffIdNew = id.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController _owner, GameObject activator = null) {
        if(!target) return;
        target.GetComponent<BuffController>().ReceiveBuff(new DoTBuff(damageAttribute.Value, buffSprite, buffIdNew, tickDelay, durationAttribute.Value, stackable, _owner), _owner);
    }

    public override void LoadAttributes(AttributeController attributeController) {
        durationAttribute = new AttributeValue(duration) + attributeController.GetAttribute("duration");
        // With ap 20 and damageScale 35, this adds 20 * 35 / 100 = 7. A base of 1 then gives 8
        // before "dmg" is added.
        var attackPowerPercent = (attributeController.GetAttribute("ap").Value * damageScale) / 100;
        damageAttribute = new AttributeValue(damage + attackPowerPercent) + attributeController.GetAttribute("dmg");
    }
}
