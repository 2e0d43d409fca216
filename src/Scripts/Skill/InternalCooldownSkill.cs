/*
 * Wraps another skill with a time gate: attempts are forwarded only while the gate is open, and
 * each success closes it for interCooldown, scaled by the attribute controller.
 */
using UnityEngine;

public class InternalCooldownSkill : BaseSkill
{
    [SerializeField] private BaseSkill skill;

    [SerializeField] private float interCooldown = 1;
    [SerializeField] private float startingCooldown;
    private float timer;

    private AttributeController attributeController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        // startingCooldown delays the first possible use after Awake.
        timer = Time.time + startingCooldown;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        if (timer > Time.time) return false;
        // A failed inner attempt leaves the gate open and passes the inner cooldown out.
        if (!skill.TrySkill(out cooldown)) return false;

        timer = Time.time + attributeController.CalculateCooldown(new AttributeValue(interCooldown));
        return true;
    }
}
