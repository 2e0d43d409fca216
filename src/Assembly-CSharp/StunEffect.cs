/*
 * Stuns a target by adding three buffs with one shared duration: a root, a disarm and a fixed
 * color tint. The duration is the base plus the "duration" attribute loaded through
 * LoadAttributes. It is cut to a third for boss-tagged targets.
 */
using UnityEngine;

public class StunEffect : EffectBase
{
    [SerializeField]
    private float   durationBase = 2f;
    [SerializeField]
    private Sprite  buffIcon;
    [SerializeField]
    private bool    hardStop;
    private Color   stunColor = new Color(0.2392157f, 0.1568628f, 0.3254902f);
    /// <summary>
    /// Holds the default AttributeValue until LoadAttributes replaces it with the "duration"
    /// attribute.
    /// </summary>
    private AttributeValue durationMod = new AttributeValue();

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        // The base is wrapped as an AttributeValue so the loaded modifier combines with it under
        // AttributeValue's own addition rules.
        float duration = (new AttributeValue(durationBase) + durationMod).Value;

        if (target.Tags.Contains("boss"))
        {
            // For example, a 2 second stun on a boss lasts about 0.67 seconds.
            duration /= 3;
        }

        // A target without a BuffController gets nothing.
        if (!target.TryGetComponent<BuffController>(out var buffController))
        {
            return;
        }

        buffController.ReceiveBuff(new RootBuff()
        {
            Duration = duration,
            HardStop = hardStop,
            Sprite = buffIcon
        }, owner);

        buffController.ReceiveBuff(new DisarmBuff()
        {
            Duration = duration
        }, owner);

        buffController.ReceiveBuff(new ChangeColorBuff()
        {
            Color = stunColor,
            Duration = duration
        }, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        durationMod = attributeController.GetAttribute("duration");
    }
}
