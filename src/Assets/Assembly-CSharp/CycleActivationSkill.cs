/*
 * Acts as one skill that fires its child skills in turn. Start optionally shuffles the main list
 * and then appends the end list. Each TrySkill call runs the next child and wraps the index back
 * to 0 after the last one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CycleActivationSkill : BaseSkill
{
    [SerializeField]
    private bool randomOrder;

    [SerializeField]
    private List<BaseSkill> skills = new List<BaseSkill>();

    [SerializeField]
    private List<BaseSkill> skillsAddEnd = new List<BaseSkill>();

    private int currentIndex;

    protected override void Start()
    {
        base.Start();

        if (randomOrder)
        {
            skills = skills.OrderBy(x => UnityEngine.Random.value).ToList();
        }

        // Added after the shuffle, so these entries always close each cycle.
        skills.AddRange(skillsAddEnd);
    }

    /// <summary>
    /// Needs at least one skill after Start; with three skills, calls go 0, 1, 2, 0, and the
    /// cooldown and result come from whichever child ran.
    /// </summary>
    public override bool TrySkill(out float cooldown)
    {
        var currentSkill = skills[currentIndex];

        currentIndex++;
        currentIndex %= skills.Count;

        return currentSkill.TrySkill(out cooldown);
    }
}
