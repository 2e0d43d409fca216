/*
 * When destroyed, puts cooldownLegoSkill into cooldown for the configured time, but only if that
 * skill still exists and is active and enabled.
 */
using UnityEngine;

public class CultistLvl3Reset : MonoBehaviour
{
    [SerializeField]
    private float cooldown;
    [SerializeField]
    private CooldownLegoSkill cooldownLegoSkill;

    void OnDestroy()
    {
        if (cooldownLegoSkill && cooldownLegoSkill.isActiveAndEnabled)
            cooldownLegoSkill.EnterCooldown(cooldown);
    }
}
