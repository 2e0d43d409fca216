/*
 * Moves a projectile with a swappable movement strategy and decides hits with a swappable
 * targeting strategy, defaulting to a single target and straight movement at 6. Launch hands the
 * target to the mover, which is then advanced every physics step. Trigger contacts and leaving the
 * camera view both go through HitSomething, where the targeter decides whether the hit counts. An
 * accepted hit raises OnProjectileHit and destroys the object, and TriggerEffects applies the
 * configured effects with this projectile's attributes. A tween sequence started through
 * PlaySequence is killed on destroy.
 */
using System.Collections.Generic;
using BRAVETOR.Utilities;
using DG.Tweening;
using UnityEngine;

public class SmartProjectile : MonoBehaviour, IInjectorReceiver, IProjectileEntity
{
    [SerializeField] private List<EffectBase> effects = new();

    private AttributeController attributeController;

    private ProjectileTargeter targeter = new SingleTargeter();
    private ProjectileMove mover = new StraightMove(6);

    public Rigidbody2D RigidBody { get; set; }
    public EntityController Entity { get; set; }
    public float BufferOutOfCamera { get; set; } = .5f;

    public System.Action<SmartProjectile> OnProjectileHit;
    public System.Action OnHitWall;

    private Sequence playingSequence;

    public void ChangeMovement(ProjectileMoveInjector projectileMove)
    {
        mover = projectileMove.GetMove();
    }

    public void ChangeTargeter(ProjectileTargeterInjector projectileTargeter)
    {
        targeter = projectileTargeter.GetTargeter();
    }

    public void ChangeTargeter(ProjectileTargeter projectileTargeter)
    {
        targeter = projectileTargeter;
    }

    public ProjectileMove GetMovement()
    {
        return mover;
    }

    public ProjectileTargeter GetTargeter()
    {
        return targeter;
    }

    private void Awake()
    {
        Entity = GetComponent<EntityController>();
        attributeController = GetComponent<AttributeController>();
        RigidBody = GetComponent<Rigidbody2D>();
    }

    private System.Collections.IEnumerator Start()
    {
        // A projectile spawned off-screen gets BufferOutOfCamera seconds to enter the view before
        // the wall check starts.
        if (!HelperExtras.IsInsideCameraViewport(transform.position))
        {
            yield return new WaitForSeconds(BufferOutOfCamera);
        }
        StartCoroutine(WallCheckRoutine());
    }

    private System.Collections.IEnumerator WallCheckRoutine()
    {
        while (true)
        {
            // Waits a frame first, then checks every frame whether the projectile has left the
            // viewport.
            yield return null;
            if (!HelperExtras.IsInsideCameraViewport(transform.position))
            {
                // Passes a null collider so the targeter judges the exit from view. OnHitWall is
                // raised whether or not the targeter accepted it.
                HitSomething(null);
                OnHitWall?.Invoke();
            }
        }
    }

    public void Launch(Vector3 target)
    {
        mover.Move(target, this);
    }

    private void FixedUpdate()
    {
        mover.MoveUpdate();
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        HitSomething(other);
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        // Re-checking while overlapping lets a contact that the targeter rejected on entry be
        // accepted later.
        HitSomething(other);
    }

    public void HitSomething(Collider2D other)
    {
        // The targeter alone decides; on false the projectile keeps flying.
        if (!targeter.CheckHit(other, Entity, this))
        {
            return;
        }
        OnProjectileHit?.Invoke(this);
        Destroy(gameObject);
    }

    public void TriggerEffects(EntityController target)
    {
        foreach (var effect in effects)
        {
            // Each effect is loaded with this projectile's attributes right before activation,
            // with the entity's owner as the source.
            effect.LoadAttributes(attributeController);
            effect.Activate(target, Entity.GetOwner(), gameObject);
        }
    }

    public void PlaySequence(Sequence sequence)
    {
        playingSequence = sequence;
        playingSequence.Play();
    }

    private void OnDestroy()
    {
        // Stops the tween so it no longer drives this destroyed object.
        if (playingSequence != null)
        {
            playingSequence.Kill();
        }
    }
}
