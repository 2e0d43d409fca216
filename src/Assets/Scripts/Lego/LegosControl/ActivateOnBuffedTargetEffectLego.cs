/*
 * An effect that branches on whether an entity carries a given buff. The entity checked is the
 * owner when targetSelf is set and the target otherwise. If it has the buff, effects run; if not,
 * effectsFail run. The checked entity is passed on as the target either way.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnBuffedTargetEffectLego : EffectBase
{
    [SerializeField]
    private string buffIdNew = "";
    // Old
    [SerializeField]
    private BuffId buffId;
    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> effectsFail = new List<EffectBase>();

    [SerializeField]
    private bool targetSelf = false;

    void Awake() {
        
        // An empty string id falls back to the name of the BuffId enum value.
        if(buffIdNew == "") {
            buffIdNew = buffId.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        EntityController trueTarget = targetSelf ? owner : target;
        // Nothing runs from either list when the entity is missing or has no BuffController.
        if(!trueTarget || !trueTarget.TryGetComponent<BuffController>(out var controller)) { return; }
        
        if(controller.TryGetBuff(buffIdNew, out _)) {
            effects.ForEach(a => a.Activate(trueTarget, owner, activator));
        }
        else {
            effectsFail.ForEach(a => a.Activate(trueTarget, owner, activator));
        }
    }

    /// <summary>
    /// Attributes go to both lists, whichever branch will later run.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController) {
        effects.ForEach(a => a.LoadAttributes(attributeController));
        effectsFail.ForEach(a => a.LoadAttributes(attributeController));
    }
}
