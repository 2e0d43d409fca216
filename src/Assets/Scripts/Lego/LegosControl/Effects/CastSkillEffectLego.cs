/*
 * An effect that tries nextSkill whenever it is activated. It ignores the target, owner and
 * activator, and it drops the result and cooldown. It loads no attributes.
 */
using UnityEngine;

public class CastSkillEffectLego : EffectBase
{
    [SerializeField]
    private BaseSkill nextSkill;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null) {
        if(nextSkill) {
            nextSkill.TrySkill(out _);
        }
    }

    public override void LoadAttributes(AttributeController attributeController) {
    }
}
