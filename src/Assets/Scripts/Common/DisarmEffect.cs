/*
 * Turns a configured duration into a DisarmBuff on the target. The duration is a base attribute
 * plus a "duration" attribute loaded from the owner. Targets tagged as bosses get a third of it.
 */
using UnityEngine;

public class DisarmEffect : EffectBase
{
    [SerializeField] private AttributeValue durationBase = new AttributeValue(3);
    /// <summary>
    /// Stays empty until LoadAttributes runs, so only the base duration applies before that.
    /// </summary>
    private AttributeValue durationMod = new AttributeValue();
    
    [SerializeField] private Sprite buffIcon;

    [SerializeField] private bool hideWeapon;
    [SerializeField] private Sprite hideWeaponSprite;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if (!target) {
            return;
        }

        var duration = (durationBase + durationMod).Value;
        if (target.IsOfTag("boss"))
        {
            // With the default base of 3, a boss is disarmed for 1 second.
            duration /= 3;
        }

        target.GetComponent<BuffController>().ReceiveBuff(new DisarmBuff {Duration = duration, Sprite = buffIcon, HideWeapon = hideWeapon, HideWeaponSprite = hideWeaponSprite}, owner);
    }

    public override void LoadAttributes(AttributeController attributeController) {
        durationMod = attributeController.GetAttribute("duration");
    }
}
