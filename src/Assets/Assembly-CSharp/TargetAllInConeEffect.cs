/*
 * Hits every unit in a cone in front of its own unit. Units within radius are found, and each one
 * whose offset lies within half the cone angle of the direction gets every entry of effects. Then
 * every entry of effectsSelf runs on the own unit. Activate aims the cone from owner toward
 * target, while TargetCone takes a direction directly, as DreekRedCleave uses it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetAllInConeEffect : EffectBase
{
    [SerializeField]
    private float radius = 5f;

    [SerializeField]
    private float angle = 60f;

    [SerializeField]
    private List<EffectBase> effects = new List<EffectBase>();

    [SerializeField]
    private List<EffectBase> effectsSelf = new List<EffectBase>();

    private EntityController entityController;
    /// <summary>
    /// Last direction used by Activate; only the editor gizmo reads it.
    /// </summary>
    private Vector2 baseDir = Vector2.right;

    /// <summary>
    /// Lets other code read or change the cone radius at runtime.
    /// </summary>
    public float GetRadius() => radius;

    public void SetRadius(float value) => radius = value;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || owner == null)
        {
            return;
        }

        var direction = (target.transform.position - owner.transform.position).normalized;

        baseDir = (Vector2)direction;

        TargetCone((Vector2)direction);
    }

    /// <summary>
    /// Passes the attribute controller to every child effect.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
        effects.ForEach(x => x.LoadAttributes(attributeController));
        effectsSelf.ForEach(x => x.LoadAttributes(attributeController));
    }

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    /// <summary>
    /// Draws the cone axis and two edges at plus and minus half the angle, each radius long.
    /// </summary>
    private void OnDrawGizmos()
    {
        var currentAngle = Vector2.Angle(Vector2.right, baseDir);

        var calc1 = Mathf.Deg2Rad * (currentAngle + angle / 2);
        var calc2 = Mathf.Deg2Rad * (currentAngle - angle / 2);

        var up = new Vector2(Mathf.Cos(calc1), Mathf.Sin(calc1));
        var down = new Vector2(Mathf.Cos(calc2), Mathf.Sin(calc2));

        Gizmos.DrawLine(transform.position, (Vector2)transform.position + baseDir * radius);
        Gizmos.DrawLine(transform.position, (Vector2)transform.position + up * radius);
        Gizmos.DrawLine(transform.position, (Vector2)transform.position + down * radius);
    }

    public void TargetCone(Vector2 coneDirection)
    {
        var position = transform.position;

        // The team and flags passed decide which units are returned; the cone test below works
        // only on that list.
        var found = TargetSelectionHelper.GetAllUnitsInRadius(position, radius, out var list, entityController.Team, false, false);

        if (!found)
        {
            // With nobody in range, the self effects still run, so they never depend on a hit.
            effectsSelf.ForEach(_ => _.Activate(entityController, entityController, gameObject));

            return;
        }

        foreach (var target in list)
        {
            var entityPosition = target.transform.position - position;

            // Example: angle 60 passes units within 30° of the direction; a unit at 40° is skipped
            // and one at exactly 30° is hit.
            var entityAngle = Vector2.Angle(coneDirection, entityPosition);

            if (entityAngle > angle / 2) continue;

            effects.ForEach(_ => _.Activate(target, entityController, gameObject));
        }

        // Self effects run once per call, after all targets are handled.
        effectsSelf.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }
}
