/*
 * Applies a tiered attribute bonus to a hero based on a synergy count. Only the highest tier
 * reached applies. It adds that tier's bonus to attributeConstant, plus that tier's extra
 * attribute bonuses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SynergyBonusAttribute : SynergyBonusBase
{
    public List<AttributeBonusInfo> BonusInfos = new List<AttributeBonusInfo>();

    [SerializeField] private string attributeConstant;

    public override IEnumerable<ThresholdObject> GetBonuses()
    {
        return BonusInfos;
    }


    public override void EnableSynergyBonus(EntityController heroEntity, int synergyCount)
    {
        // Sorts by threshold and keeps tiers while the count reaches them. With thresholds 2, 4, 6
        // and a count of 5, tier 4 applies. Tiers are not added together.
        var highestReachedBonus = BonusInfos
                                 .OrderBy(x => x.Threshold)
                                 .TakeWhile(bonus => synergyCount >= bonus.Threshold).LastOrDefault();

        // A count below every threshold applies nothing.
        if (highestReachedBonus == null) return;

        ApplyAttribute(heroEntity, attributeConstant, highestReachedBonus.Bonus);

        foreach (var extraBonus in highestReachedBonus.ExtraBonuses)
        {
            ApplyAttribute(heroEntity, extraBonus.AttributeType, extraBonus.Value);
        }
    }

    private static void ApplyAttribute(EntityController heroEntity, string attributeType, AttributeValue attributeValue)
    {
        // The hero must have an AttributeController.
        heroEntity.GetComponent<AttributeController>().AddAttributeValue(attributeType, attributeValue);
    }
}
