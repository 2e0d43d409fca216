/*
 * Forwards a skill attempt to activeNextSkill or inactiveNextSkill according to isActive. When the
 * chosen skill is not assigned, it reports failure with zero cooldown. SetState() with no argument
 * selects the inactive skill.
 */
using UnityEngine;

public class ManualSwitchLegoSkill : BaseSkill, IManualSwitch
{

    [SerializeField] bool isActive = true;
    [SerializeField] BaseSkill activeNextSkill;
    [SerializeField] BaseSkill inactiveNextSkill;

    public void SetState(bool active = false)
    {
        isActive = active;
    }

    public override bool TrySkill(out float cooldown)
    {
        if (isActive && activeNextSkill)
            return activeNextSkill.TrySkill(out cooldown);

        if (!isActive && inactiveNextSkill)
            return inactiveNextSkill.TrySkill(out cooldown);

        cooldown = 0f;
        return false;
    }
}
