/*
 * Applies a RootBuff to a target. Bosses are skipped when ignoreBoss is set and otherwise get a
 * third of the duration. The duration is the base value plus the caster's "duration" attribute,
 * computed in LoadAttributes, which must run before Activate.
 */
using UnityEngine;

public class RootEffect : EffectBase
{
    [SerializeField] private AttributeValue durationBase = new AttributeValue();
    [SerializeField] private float durationBaseNew = -1;
    [SerializeField] private Sprite buffIcon;
    [SerializeField] private bool hardStop = false;
    [SerializeField] private bool ignoreBoss = true;

    private float durationFinal;

    void Start()
    {
        // A nonzero legacy AttributeValue overrides durationBaseNew and logs a deprecation note.
        if (durationBase.Value == 0) return;
        durationBaseNew = durationBase.Value;
        print("DEPRECATED DURATION AS ATTVALUE " + gameObject.name);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        bool isBossTarget = target.Tags.Contains("boss");

        if (ignoreBoss && isBossTarget) return;

        target.GetComponent<BuffController>().ReceiveBuff(new RootBuff()
        {
            Duration = (isBossTarget) ? durationFinal/3 : durationFinal,
            HardStop = hardStop,
            Sprite = buffIcon
        }, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Example: a base of 2 and a duration attribute of 0.5 give 2.5 seconds.
        durationFinal = durationBaseNew + attributeController.GetAttribute("duration");       
    }
}
