/*
 * Tries each skill in castList in order, stopping at the first that fires and passing on that
 * skill's cooldown.
 */
using System.Collections.Generic;

public class CastFirstSequence : BaseSkill
{
    [UnityEngine.SerializeField] private List<BaseSkill> castList = new();

    public override bool TrySkill(out float cooldown)
    {
        foreach (var skill in castList)
        {
            if (skill.TrySkill(out cooldown))
            {
                OnSkillActivated?.Invoke();
                return true;
            }
        }
        
        // Reached when the list is empty or every skill declines, so the out parameter still needs
        // a value.
        cooldown = 0;
        
        return false;
    }
}
