/*
 * Base for skills that SkillController runs through TrySkill; a non-negative Priority registers
 * the skill on Start.
 */
using System;
using UnityEngine;

public abstract class BaseSkill : MonoBehaviour
{
    public int Priority = -1;
    public Action OnSkillActivated;

    public abstract bool TrySkill(out float cooldown);

    /// <summary>
    /// Subclasses that override Start must call this to be registered.
    /// </summary>
    protected virtual void Start()
    {
        if (Priority < 0) return;
        Register();
    }

    private void Register()
    {
        var skillController = gameObject.GetComponentPlugged<SkillController>();
        if (!skillController) return;
        skillController.RegisterSkill(this);
    }
}
