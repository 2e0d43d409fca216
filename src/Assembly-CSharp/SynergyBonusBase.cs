/*
 * Holds the tier math shared by synergy bonuses. Subclasses supply the tiers through GetBonuses
 * and apply them in EnableSynergyBonus.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class SynergyBonusBase : MonoBehaviour
{
    public List<AttKeyValue> attributesPerLoop = new List<AttKeyValue>();

    public abstract void EnableSynergyBonus(EntityController heroEntity, int synergyCount);

    /// <summary>
    /// The highest threshold. Max throws on an empty sequence, so at least one bonus is needed.
    /// </summary>
    public int MaxStacks => GetBonuses().Max(bonus => bonus.Threshold);

    public abstract IEnumerable<ThresholdObject> GetBonuses();

    /// <summary>
    /// Expects GetBonuses in ascending threshold order. Reversing and keeping thresholds above the
    /// count leaves the smallest one last. With thresholds 2, 4, 6 and a count of 3, the result is
    /// 4 - 3 = 1. Past the top tier, it returns -27328.
    /// </summary>
    public int GetAmountForNextTier(int synergyCount)
    {
        var lastReachedThreshold = GetBonuses().Reverse()
                                               .TakeWhile(bonus => synergyCount < bonus.Threshold).LastOrDefault();

        return lastReachedThreshold?.Threshold - synergyCount ?? -27328;
    }

    /// <summary>
    /// Counts leading tiers whose threshold the count reaches, in the given order without sorting.
    /// Thresholds 2, 4, 6 with a count of 5 give tier 2.
    /// </summary>
    public int GetCurrentTier(int synergyCount)
    {
        return GetBonuses()
                .TakeWhile(bonus => synergyCount >= bonus.Threshold)
                .Count();
    }
}
