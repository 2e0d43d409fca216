/*
 * An effect that places a sprite-only EmptyBuff on the target, sourced from the owner. The default
 * duration of -1 matches the unlimited buffs used elsewhere. An empty string id falls back to the
 * BuffId enum name.
 */
using UnityEngine;

public class TaggerBuffEffect : EffectBase
{

    [SerializeField]
    private string buffIdNew = "";
    [SerializeField]
    private float buffDuration = -1f;
    [SerializeField]
    private BuffId buffId;
    [SerializeField]
    private Sprite buffSprite;

      void Awake() {
        if(buffIdNew == "") {
            buffIdNew = buffId.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if(!target) { return; }
        // Only a missing target is checked; a BuffController is assumed present.
        var controller = target.GetComponent<BuffController>();
        controller.ReceiveBuff(new EmptyBuff(buffIdNew, buffSprite, buffDuration), owner);
    }

    public override void LoadAttributes(AttributeController attributeController) {
        
    }
}
