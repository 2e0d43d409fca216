/*
 * Triggers a camera shake with the configured amplitude, frequency and duration through the shared
 * helper. It ignores target, owner and activator and loads no attributes.
 */
using UnityEngine;
using BRAVETOR.Utilities;

public class ScreenshakeEffect : EffectBase
{
    [SerializeField] private float amplitude = 1;
    [SerializeField] private float frequency = 1;
    [SerializeField] private float duration = .2f;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        HelperExtras.Shake(amplitude, frequency, duration);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
