/*
 * An effect that gives the target a new GenericStackBuff worth stackCount, with the owner as
 * source, and optionally plays a sound. Whether this merges with an existing buff of the same id
 * is left to BuffController.
 */
using Audio;
using UnityEngine;

public class GenericStackBuffEffect : EffectBase
{
    [SerializeField]
    private string buffIdNew = "";

    [SerializeField]
    private BuffId buffId;
    [SerializeField]
    private Sprite buffSprite;
    [SerializeField]
    private float stackCount;
    [SerializeField]
    private AudioClip stackSfx;
    [SerializeField]
    private float sfxVolume = 0.6f;

      void Awake() {
        if(buffIdNew == "") {
            buffIdNew = buffId.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if(!target) { return; }
        // The target is assumed to have a BuffController; only a missing target is checked.
        var controller = target.GetComponent<BuffController>();
        var stackBuff = new GenericStackBuff(buffIdNew, stackCount, buffSprite);
        controller.ReceiveBuff(stackBuff, owner);

        if(stackSfx)
            SoundManager.Play(stackSfx, sfxVolume * AudioVolumes.EffectVolume, false);
    }

    public override void LoadAttributes(AttributeController attributeController) {
        
    }
}
