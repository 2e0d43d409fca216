/*
 * Effect that gives a non-null target a stacking HotHand buff carrying Factor and the icon,
 * credited to the owner, then plays its sound; it reads no attributes from the controller.
 */
using Audio;


using UnityEngine;

public class HotHandEffect : EffectBase
{
    [SerializeField] private Sprite buffIcon;
    [SerializeField] private AudioClip sfx;
    public AttributeValue Factor = new(1.3f, 0f);

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        target.GetComponent<BuffController>().ReceiveBuff(new HotHandBuff(Factor, buffIcon), owner);
        SoundManager.Play(sfx, AudioVolumes.EffectVolume);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
