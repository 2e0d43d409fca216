/*
 * Turns a base cooldown and an attribute modifier into a final cooldown in seconds. Positive
 * multipliers shorten the cooldown, and negative ones lengthen it with diminishing effect.
 */
using UnityEngine;

public static class CooldownHelper
{
    private static float cdSlowCap = .01f;
    private static float cdSlowCapBoss = .75f;
    private static float cdSlowScale = .75f;

    /// <summary>
    /// For m &gt;= 0 the scale is round(m + 100) / 100, so 50 gives 1.5. For m &lt; 0 it is 1 /
    /// (round(|m| * 0.75 + 100) / 100), so -40 gives 1 / 1.3 ≈ 0.77. The scale never drops below
    /// 0.01, or 0.75 for bosses.
    /// </summary>
    public static float CalculateCooldownScale(float cooldownMult, bool isBoss = false)
    {
        if (cooldownMult >= 0)
        {
            return Mathf.Round(cooldownMult + 100) / 100;
        }
        else
        {
            return Mathf.Max(
                1 / (Mathf.Round(Mathf.Abs(cooldownMult) * cdSlowScale + 100) / 100),
                isBoss ? cdSlowCapBoss : cdSlowCap);
        }
    }

    public static float CalculateCooldown(float baseCooldown, AttributeValue totalModifier, bool isBoss = false)
    {
        // Zero and negative bases, including the -1 "wait forever" value, pass through unchanged.
        if (baseCooldown <= 0)
            return baseCooldown;

        AttributeValue cd = new AttributeValue(baseCooldown);
        cd += totalModifier;
        float flatCooldown = cd.Flat;

        if (flatCooldown == 0)
            return 0;

        // Divides the combined flat value by the scale and floors the result at 0.01. If the sum
        // has Flat 12 and Mult 50, the result is 12 / 1.5 = 8.
        return Mathf.Max(
            flatCooldown / CooldownHelper.CalculateCooldownScale(cd.Mult, isBoss), 
            0.01f);
    }
}
