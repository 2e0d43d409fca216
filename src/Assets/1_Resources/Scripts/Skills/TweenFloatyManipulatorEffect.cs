/*
 * Sends one of four commands, chosen in the inspector, to a TweenFloaty. Activate ignores its
 * target, owner and activator arguments, and LoadAttributes does nothing.
 */
using UnityEngine;
using BRAVETOR.Tweens;

public class TweenFloatyManipulatorEffect : EffectBase
{
    [SerializeField] private TweenFloaty tweenFloaty;
    [SerializeField] private TweenFloatyManipulatorType actionType;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!tweenFloaty) return;

        // An actionType outside the four listed cases does nothing.
        switch (actionType)
        {
            case TweenFloatyManipulatorType.Activate:
                tweenFloaty.Activate();
                break;

            case TweenFloatyManipulatorType.Stop:
                tweenFloaty.Stop();
                break;

            case TweenFloatyManipulatorType.Pause:
                tweenFloaty.Pause();
                break;

            case TweenFloatyManipulatorType.Play:
                tweenFloaty.Play();
                break;
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
