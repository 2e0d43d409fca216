/*
 * Composite skill that tries every child skill without stopping early and reports the largest
 * cooldown among the children that succeeded.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleSkill : BaseSkill
{
    [SerializeField] List<BaseSkill> skills;
    [SerializeField] bool anyActivation = true;

    public override bool TrySkill(out float cooldown)
    {
        bool worked = false;
        bool fail = false;
        cooldown = 0;
        foreach (BaseSkill skill in skills)
        {
            if(skill.TrySkill(out var skillCooldown))
            {
                worked = true;
                cooldown = skillCooldown > cooldown ? skillCooldown : cooldown;
            }
            else
            {
                fail = true;
            }
        }

        // In any mode, one success is enough; otherwise no child may fail. With an empty list, any
        // mode returns false and the other mode returns true.
        var result = anyActivation ? worked : !fail;
        if(result)
            OnSkillActivated?.Invoke();

        return result;
    }
}
