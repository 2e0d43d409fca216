/*
 * Builds a projectile movement that bounces between enemy units and then homes back on its owner.
 * The injector copies its inspector values into a new SnakeMove for each projectile. Move scales
 * bounces and speed from the projectile's attributes, aims at the first target and starts
 * TargetChecker on the projectile. MoveUpdate steers toward the current target each frame, while
 * the coroutine triggers effects on arrival and picks the next target. When bounces or targets run
 * out it switches to ReturningToOwner, and every path ends in Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SnakeMoveInjector : ProjectileMoveInjector
{
    [SerializeField] private BaseSkill returnSkill;
    [SerializeField] private TrailRenderer trail;
    [SerializeField] private bool firstBounceGlobal = true;
    [SerializeField] private float bounces = 3, bouncesPerLevel = 1, bouncesScale = 0.1f;
    [SerializeField] private MedusaManaShieldRestoreEffect manaRestore;

    /// <summary>
    /// A fresh instance per call keeps the changes that Move makes to Bounces and Speed from
    /// carrying over to other projectiles.
    /// </summary>
    public override ProjectileMove GetMove()
    {
        return new SnakeMove() { ReturnSkill = returnSkill, Trail = trail, FirstBounceGlobal = firstBounceGlobal, ManaRestore = manaRestore, Bounces = bounces, BouncesPerLevel = bouncesPerLevel, BouncesScale = bouncesScale };
    }
}

public class SnakeMove : ProjectileMove
{
    public BaseSkill ReturnSkill;
    public TrailRenderer Trail;
    public MedusaManaShieldRestoreEffect ManaRestore;

    public float Speed = 6, BounceMaxDistance = 6.5f;
    public float Bounces = 3, BouncesPerLevel = 1, BouncesScale = 0.1f;
    public bool FirstBounceGlobal = true;

    private EntityController ownerEntity, projectileEntity;
    private Transform targetTransform;
    private EntityController targetEntity;
    private Transform projectileTransform;
    private Rigidbody2D rigidbody2D;
    private IProjectileEntity projectileController;
    /// <summary>
    /// Units already targeted. They still count as candidates but rank behind any fresh unit, and
    /// at level 2 or above their count becomes the mana bonus.
    /// </summary>
    private List<EntityController> lowPriority = new List<EntityController>();
    private AttributeController attributeController;

    /// <summary>
    /// The arrival radius grows with speed: Speed 6 gives 0.26 and Speed 10 gives 0.3.
    /// </summary>
    private float proximityDistance => 0.2f + Speed / 100f;

    public override void Move(Vector3 target, IProjectileEntity projectile)
    {
        projectileController = projectile;
        ownerEntity = projectile.Entity.GetOwner();
        projectileEntity = projectile.Entity;
        attributeController = projectileEntity.GetComponent<AttributeController>();

        // Example: base 3, one per level at level 2, ap 20 with scale 0.1 gives 3 + 2 + 2 = 7.
        // Bounces is a float, so 7.5 allows eight hits because the count goes 0.5 and then -0.5.
        Bounces += BouncesPerLevel * attributeController.GetLevel();
        Bounces += attributeController.GetAttribute("ap").Value * BouncesScale;
        Speed += attributeController.GetAttribute("cdr");

        projectileTransform = ((Component)projectile).transform;
        rigidbody2D = projectile.RigidBody;
        projectileTransform.right = target - projectileTransform.position;
        rigidbody2D.velocity = projectileTransform.right * Speed;

        // A first bounce marked global searches within 30 units instead of BounceMaxDistance. With
        // no target at all the projectile is destroyed at once, and no mana bonus is set.
        if (!TargetSelectionHelper.GetClosestUnitInRadius(projectileTransform.position, FirstBounceGlobal ? 30 : BounceMaxDistance, out targetEntity, projectileEntity.Team, false))
        {
            Destroy();
            return;
        }

        targetTransform = targetEntity.transform;

        // The first target is marked as hit before it is reached.
        lowPriority.Add(targetEntity);

        // The coroutine runs on the projectile's entity, so it lives only as long as that object.
        projectileEntity.StartCoroutine(TargetChecker());
    }

    public override void MoveUpdate()
    {
        // While the target is gone the last velocity is kept until the coroutine assigns a new
        // target.
        if (!targetTransform) return;

        projectileTransform.right = targetTransform.position - projectileTransform.position;
        rigidbody2D.velocity = projectileTransform.right * Speed;
    }

    private IEnumerator TargetChecker()
    {
        while (true)
        {
            // The target vanished before arrival, so a replacement is searched for around the
            // projectile itself.
            if (!targetTransform)
            {
                if (!FindNewTarget())
                {
                    yield return ReturningToOwner();
                    yield break;
                }
            }


            if (Vector2.Distance(targetTransform.position, projectileTransform.position) <= proximityDistance)
            {
                projectileController.TriggerEffects(targetEntity);
                // Each arrival triggers the projectile's effects on that entity and uses up one
                // bounce.
                Bounces--;

                if (Bounces <= 0)
                {
                    yield return ReturningToOwner();
                    yield break;
                }

                if (!FindNewTarget())
                {
                    yield return ReturningToOwner();
                    yield break;
                }
            }

            yield return null;
        }
    }

    private bool FindNewTarget()
    {
        // The search is centred on the entity just hit, or on the projectile if that entity is
        // gone.
        if (!TargetSelectionHelper.GetAllUnitsInRadius(targetTransform ? targetTransform.position : projectileTransform.position, BounceMaxDistance, out var units, projectileEntity.Team, false, false)) return false;

        // The current target is excluded, and units already hit get 100 added to their distance.
        // Because the radius is far below 100, a fresh unit 6 away beats a previous unit 1 away (6
        // against 101).
        targetEntity = units.Where(x => x.transform != targetTransform).OrderBy(x => Vector2.Distance(x.transform.position, targetTransform ? targetTransform.position : projectileTransform.position) + (lowPriority.Contains(x) ? 100 : 0)).FirstOrDefault();

        if (!targetEntity)
        {
            // A boulder is only tried when units were found but none besides the current one. If
            // none turns up, the method returns false and the caller starts the return.
            if (TryBounceBoulder())
            {
                // ReturningToOwner
                return false;
            }
        }

        targetTransform = targetEntity.transform;

        // Boulders are never recorded, so hitting them neither deprioritises them nor adds to the
        // mana bonus.
        if (!targetEntity.IsOfTag("boulder") && !lowPriority.Contains(targetEntity))
        {
            lowPriority.Add(targetEntity);
        }

        return true;
    }

    private void Destroy()
    {
        // The return skill is tried on every destroy path, including when no first target exists.
        ReturnSkill?.TrySkill(out _);

        // The trail is detached and left to fade out on its own at half its time, so it outlives
        // the projectile.
        Trail.transform.SetParent(null);
        Trail.autodestruct = true;
        Trail.time /= 2;

        Object.Destroy(projectileController.Entity.gameObject);
    }

    private IEnumerator ReturningToOwner()
    {
        yield return null;

        // With no owner left the return completes immediately.
        if (!ownerEntity)
        {
            ActivateReturnToOwner();

            yield break;
        }

        // Pointing the target fields at the owner makes MoveUpdate steer the projectile back to
        // it.
        targetEntity = ownerEntity;
        targetTransform = ownerEntity.transform;

        while (true)
        {
            if (!targetTransform)
            {
                ActivateReturnToOwner();

                yield break;
            }

            if (Vector2.Distance(targetTransform.position, projectileTransform.position) < proximityDistance)
            {
                ActivateReturnToOwner();

                yield break;
            }


            yield return null;
        }
    }

    // Returns "true" if nothing was found to bounce
    private bool TryBounceBoulder()
    {
        // Entities of every team are searched around the projectile, and a failed search counts as
        // nothing found.
        if (!TargetSelectionHelper.GetAllEntitiesInRadius(projectileTransform.position, BounceMaxDistance, out var entities, -1, false)) return true;

        // Only entities of type Skill or Projectile tagged "boulder" qualify, and the one nearest
        // the projectile wins.
        targetEntity = entities.Where(x => x.transform != targetTransform).Where(x => (x.Type == EntityType.Skill || x.Type == EntityType.Projectile) && x.IsOfTag("boulder")).OrderBy(x => Vector2.Distance(x.transform.position, projectileTransform.position)).FirstOrDefault();

        return targetEntity == null;
    }

    private void ActivateReturnToOwner()
    {
        if (attributeController.GetLevel() >= 2)
        {
            // Example: targets A, B, A, C leave three entries, so the mana restore gets a bonus of
            // 3.
            ManaRestore.BonusValue = lowPriority.Count;
        }
        Destroy();
    }
}
