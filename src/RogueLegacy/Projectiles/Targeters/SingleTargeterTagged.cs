/*
 * Targeter with the same owner, type and team checks as the single one, plus a tag filter; with no
 * used flag it can trigger on every qualifying hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleTargeterTagged : ProjectileTargeter
{
    protected readonly TargetType TargetType;
    private bool opposite;
    private List<string> tags = new();

    public SingleTargeterTagged(TargetType targetType, List<string> tags, bool opposite = false)
    {
        TargetType = targetType;
        this.tags = tags;
        this.opposite = opposite;
    }

    public override bool CheckHit(Collider2D collision, EntityController owner, IProjectileEntity projectile)
    {
        if (!collision)
        {
            projectile.TriggerEffects(null);
            return true;
        }

        var entity = collision.GetComponent<EntityController>();

        if (!entity || entity == owner || entity.Type != EntityType.Enemy) return false;
        var valid = TargetType switch
        {
            TargetType.Enemy => entity.Team != projectile.Entity.Team,
            TargetType.Ally => entity.Team == projectile.Entity.Team,
            _ => true
        };
        if (!valid) return false;
        // Stays true unless the entity has at least one listed tag; an empty list leaves it true.
        var invalid = true;
        for (var i = 0; i < tags.Count; i++)
        {
            var tag = tags[i];
            if (!entity.IsOfTag(tag)) continue;
            invalid = false;
            break;
        }

        // With opposite false only entities carrying a listed tag pass, with opposite true only
        // those carrying none. Example: tags {A}, entity tagged A, opposite true gives false !=
        // true, so the hit is rejected.
        if (invalid != opposite) return false;
        projectile.TriggerEffects(entity);
        return true;
    }
}
