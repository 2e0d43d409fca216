/*
 * Skill whose TrySkill always succeeds with zero cooldown and does nothing else; Awake only caches
 * a CastingBar.
 */
using UnityEngine;

public class QuickCutSkill : BaseSkill
{
    private CastingBar castingBar;

    private void Awake()
    {
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;
        return true;
    }
}
