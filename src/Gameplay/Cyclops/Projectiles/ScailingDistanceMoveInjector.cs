/*
 * A projectile movement that flies a straight, limited distance toward the target instead of
 * homing. The injector builds a move from its speed and baseDistance. Move aims the projectile at
 * the target, extends the distance by a fifth of the projectile's "ad" attribute up to 30, and
 * tweens there at constant speed. It then invokes OnShortStop and reports a hit with a null
 * target.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ScailingDistanceMoveInjector : ProjectileMoveInjector
{ 
    [SerializeField]
    private float speed = 20f;
    [SerializeField]
    private float baseDistance = 5f;

    public override ProjectileMove GetMove()
    {
        return new ScailingDistanceMove { Speed = speed, Distance = baseDistance };
    }
}

public class ScailingDistanceMove : ProjectileMove
{
    public float Speed = 20f;
    public float Distance = 3f;
    public Action OnShortStop;

    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        var projectileTransform = projectile.transform;
        // Setting right turns the transform's x-axis toward the target, so the ray below follows
        // that heading.
        projectileTransform.right = target - projectileTransform.position;
        Ray2D ray = new Ray2D(projectileTransform.position, projectileTransform.right);

        var distance = Distance;

        if (projectileTransform.TryGetComponent(out AttributeController attributeController))
        {
            // Example: Distance 5 with ad 50 gives 15, flown in 15 / 20 = 0.75 s at speed 20. With
            // ad 200 it would be 45, which is capped to 30.
            distance += attributeController.GetAttribute("ad").Value / 5;
            distance = Mathf.Min(30, distance);
        }

        var destination = ray.GetPoint(distance);

        projectileTransform.DOMove(destination, distance / Speed).onComplete += () => 
        {
            OnShortStop?.Invoke();
            projectile.HitSomething(null);
        };
    }

    public override void MoveUpdate()
    {
        // The tween started in Move drives all motion, so nothing happens per frame.
        return;
    }
}
