/*
 * When both target and owner are present, spawns optional heal visuals and a sound on the owner
 * and heals the owner, not the target, by the amount computed in LoadAttributes.
 */
using Audio;
using UnityEngine;

public class SelfHealEffect : EffectBase
{
    [SerializeField] private AttributeValue heal;
    [SerializeField] private float healPerLevel;
    [SerializeField] private AudioClip healSFX;
    [SerializeField] private GameObject healVFX;
    private AttributeValue finalHeal;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner)
        {
            return;
        }

        if (healVFX)
        {
            Instantiate(healVFX, owner.transform);
        }

        if (healSFX)
        {
            SoundManager.Play(healSFX, 0.15f * AudioVolumes.EffectVolume);
        }

        owner.GetComponent<Health>().TakeHeal(new DamagePayload(finalHeal.Value, owner));
    }
    public override void LoadAttributes(AttributeController attributeController)
    {
        // The heal is the base heal plus level times healPerLevel plus the controller's "heal"
        // attribute, so LoadAttributes must run before Activate; level 3 with healPerLevel 2 adds
        // 6.
        finalHeal = heal + new AttributeValue(attributeController.GetLevel() * healPerLevel) + attributeController.GetAttribute("heal");
    }
}
