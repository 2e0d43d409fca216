/*
 * Effect that, for any non-null target, adds OxygenGain to the OxygenMeter instance, restarting
 * the drain timer when resetTimer is set.
 */
using FormerlySerializedAs = UnityEngine.Serialization.FormerlySerializedAsAttribute;

using UnityEngine;

public class OxygenEffect : EffectBase
{
    [FormerlySerializedAs("oxygenGain")]
    [SerializeField] public int OxygenGain;
    [SerializeField] bool resetTimer = true;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) { return; }

       OxygenMeter.Instance?.GainOxygen(OxygenGain, resetTimer);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }
}
