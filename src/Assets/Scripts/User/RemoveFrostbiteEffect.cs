/*
 * Gives the target a frostbite immunity buff whose length depends on difficulty, plus a
 * quarter-second owl damage immunity. It also cuts stacks from any frostbite buff already on the
 * target. The sound plays only when immunity was not already active.
 */
using Audio;
using UnityEngine;

public class RemoveFrostbiteEffect : EffectBase
{
    [Range(0, 1)] [SerializeField] private float soundFXVolume = 1f;
    [SerializeField] private AudioClip soundFX;
    [SerializeField] private float stackRemove = 5f;
    [SerializeField] private Sprite protectionSprite;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        BuffController buffController = target.GetComponent<BuffController>();
        float duration;
        // Difficulty 1 gives 2 seconds, 2 gives 0.5 seconds, and any other value gives 4 seconds.
        switch (DifficultyManager.Instance.Difficulty)
        {
            case 1:
                duration = 2;
                break;
            case 2:
                duration = 0.5f;
                break;
            default:
                duration = 4;
                break;
        }
        // The check runs before ReceiveBuff, so a refresh of an existing immunity stays silent.
        if (soundFX && !buffController.TryGetBuff("FrostbiteImmunity", out _))
            SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        buffController.ReceiveBuff(new EmptyBuff("FrostbiteImmunity", protectionSprite, duration), owner);
        buffController.ReceiveBuff(new EmptyBuff("OwlDamageImmune", null, 0.25f), owner);
        // The cast treats any buff stored under "Frostbite" as a FrostbiteBuff.
        if (!buffController.TryGetBuff("Frostbite", out BuffBase buff)) return;
        ((FrostbiteBuff)buff).ReduceStacks(stackRemove);
    }

    public override void LoadAttributes(AttributeController attributeController) { }
}
