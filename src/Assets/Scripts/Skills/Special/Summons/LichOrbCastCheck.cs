/*
 * Lets nextSkill run only when the LichOrb buff exists and is full. It returns whatever nextSkill
 * returns, and the reported cooldown stays 0.
 */
using UnityEngine;

public class LichOrbCastCheck : BaseSkill
{
    [SerializeField] private BaseSkill nextSkill = default;
    private BuffController buffController;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;
        if (!buffController.TryGetBuff("LichOrb", out var buff))
            return false;

        var buffLich = buff as LichOrbBuff;

        if (buffLich.CanStackOrb())
            return false;

        // nextSkill's own cooldown is discarded.
        return nextSkill.TrySkill(out var nextCooldown);
    }
}
