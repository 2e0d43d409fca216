/*
 * Skill that fires a fan of totalShots projectiles centered on the closest enemy in range.
 * TrySkill finds the target, spreads the shot angles around it and calls Fire for each, then turns
 * the graphics toward the target and plays the attack.
 */
using UnityEngine;

public class VolleyProjectileSkill : ProjectileSkill
{
    [SerializeField]
    private float totalArcDegrees = 45f;
    [SerializeField]
    private int totalShots = 3;

    public override bool TrySkill(out float cooldown)
    {
        // The cooldown is set even when no target is found and the method returns false.
        cooldown = AttributeController ? AttributeController.CalculateCooldown(CooldownAttribute) : Cooldown;

        EntityController entityController;
        if (!TargetSelectionHelper.GetClosestUnitInRadius(transform.position, Range, out entityController, Entity.Team))
            return false;

        // The fan spans angleDelta × (totalShots − 1). Example: 3 shots over 45° give a delta of
        // 15 and angles of −15, 0 and +15 around the target. With an even count the fan leans
        // toward the higher angles; 4 shots give −22.5 to +11.25.
        var halfCount = totalShots / 2;
        var angleDelta = totalArcDegrees / totalShots;
        var baseRot = Mathf.Atan2(
                          entityController.transform.position.y - transform.position.y,
                          entityController.transform.position.x - transform.position.x)
                      * Mathf.Rad2Deg -
                      halfCount * angleDelta;
        for (var i = 0; i < totalShots; i++)
        {
            var rot = baseRot + angleDelta * i;
            // Each shot aims at a point 5 units from the caster along its angle.
            var offsetX = 5.0f * Mathf.Cos(rot * Mathf.Deg2Rad);
            var offsetY = 5.0f * Mathf.Sin(rot * Mathf.Deg2Rad);
            var points = new Vector2(offsetX + transform.position.x, offsetY + transform.position.y);
            
            Fire(points);    
        }
        
        GraphicsContainer.LookAt(entityController.transform, 2.0f);
        GraphicsContainer.AttackAnimation();

        OnSkillActivated?.Invoke();
        return true;
    }

    /// <summary>
    /// Spawns a dummy projectile at the caster and swaps its sprite if a replacement is set. It
    /// then launches the projectile at targetPoint with the skill's effects, move and targeter, and
    /// links it to the caster's team.
    /// </summary>
    void Fire(Vector2 targetPoint)
    {
        var launchedProjectile = Instantiate(DummyProjectilePrefab, transform.position, Quaternion.identity);
        if (ProjectileSpriteReplacement)
            launchedProjectile.SetSprite(ProjectileSpriteReplacement);
        launchedProjectile.Launch(targetPoint, Entity, ProjectileEffects, Move?.GetMove(), Targeter?.GetTargeter());
        launchedProjectile.GetComponent<EntityController>().LinkTeam(Entity);
    }
}
