/*
 * Passes calls to the wrapped skill only while charges remain. A charge is spent only when that
 * skill succeeds, and Recharge adds charges back.
 */
using UnityEngine;

public class LimitedChargesSkill : BaseSkill
{
    [SerializeField] private int charges = 3;
    [SerializeField] private BaseSkill skill;

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;

        if (charges == 0) return false;
        if (!skill.TrySkill(out cooldown)) return false;

        charges--;
        return true;
    }

    public void Recharge(int value = 1)
    {
        charges += value;
    }
}
