/*
 * Synergy bonus that instantiates the skill of the highest threshold the synergy count reaches,
 * under the hero or at scene root.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SynergyBonusSkill : SynergyBonusBase
{
    public List<SkillBonusInfo> BonusInfos = new List<SkillBonusInfo>();
    [SerializeField] private bool createOnTargets = true;

    public override IEnumerable<ThresholdObject> GetBonuses()
    {
        return BonusInfos;
    }

    public override void EnableSynergyBonus(EntityController heroEntity, int synergyCount)
    {
        // Thresholds 2, 4 and 6 with count 5 pick 4; count 1 picks none and returns.
        SkillBonusInfo info = BonusInfos.OrderBy(x => x.Threshold).TakeWhile(bonus => synergyCount >= bonus.Threshold).LastOrDefault();
        if (info == null)
        {
            return;
        }

        GameObject skillObject = Instantiate(info.Skill, createOnTargets ? heroEntity.transform : null);
        skillObject.SetActive(true);
    }
}
