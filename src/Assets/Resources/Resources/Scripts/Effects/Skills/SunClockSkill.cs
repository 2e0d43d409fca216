/*
 * Delegates TrySkill to one of four skills chosen by the current sun clock phase and returns that
 * skill's result and cooldown. Phase 3, and any value other than 0 to 2, uses the night neutral
 * skill.
 */
using UnityEngine;

public class SunClockSkill : BaseSkill
{
    [SerializeField]
    private BaseSkill dawnSkill;
    [SerializeField]
    private BaseSkill dawnNeutralSkill;
    [SerializeField]
    private BaseSkill nightSkill;
    [SerializeField]
    private BaseSkill nightNeutralSkill;

    private SunClockManager sunCLock;

    protected override void Start()
    {
        base.Start();
        sunCLock = SunClockManager.Instance;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;

        // Without a manager the skill fails with zero cooldown.
        if (!sunCLock) return false;

        return sunCLock.GetSunTime() switch
        {
            0 => dawnSkill.TrySkill(out cooldown),
            1 => dawnNeutralSkill.TrySkill(out cooldown),
            2 => nightSkill.TrySkill(out cooldown),
            _ => nightNeutralSkill.TrySkill(out cooldown)
        };
    }
}
