/*
 * Fires projectileCount projectiles spread evenly across spreadAngle degrees, centered on the
 * direction to the target. Each shot aims at a point 5 units from the shooter along its own angle.
 * Example: 60 degrees and 3 shots give 20-degree steps, so the angles are -20, 0 and +20 around
 * the target direction.
 */
using UnityEngine;

public class SmartShootVolleyEffect : SmartShootEffect
{
    [SerializeField] private float spreadAngle = 60f;
    [SerializeField] private int projectileCount = 3;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        float heavenArc = projectileCount / 2f;
        float angleDisc = spreadAngle / projectileCount;
        float straightLine = (Mathf.Atan2(target.transform.position.y - transform.position.y,
             target.transform.position.x - transform.position.x) * 180f / Mathf.PI) - (heavenArc * angleDisc) + angleDisc / 2f;

        for (int i = 0; i < projectileCount; ++i)
        {
            float currentAngle = straightLine + angleDisc * i;
            float x = 5f * Mathf.Cos(Mathf.Deg2Rad * currentAngle);
            float y = 5f * Mathf.Sin(Mathf.Deg2Rad * currentAngle);
            Vector2 direction = new(x + transform.position.x, y + transform.position.y);
            FireProjectile(direction);
        }
    }
}
