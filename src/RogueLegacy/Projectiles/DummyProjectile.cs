/*
 * A projectile launched at an entity or a point. Launch stores the owner and the effects, swaps in
 * any mover or targeter it is given, and starts the move; FixedUpdate then advances the move every
 * physics step. Without replacements, the projectile keeps a StraightMove built with 6 and a
 * SingleTargeter. Each trigger contact asks the targeter whether it counts as a hit, and a hit
 * destroys the object. OnDestroy kills any tween sequence still playing. TriggerEffects runs every
 * stored effect against a target and passes this object as the activator.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DummyProjectile : MonoBehaviour, IProjectileEntity
{
    [SerializeField] private SpriteRenderer spriteRenderer;

    public ProjectileMove move = new StraightMove(6);
    private ProjectileTargeter targeter = new SingleTargeter();

    private List<EffectBase> effects = new();
    private EntityController owner;

    public Rigidbody2D RigidBody { get; private set; }
    public EntityController Entity { get; private set; }
    public EntityController TargetEntity { get; private set; }

    private Sequence playingSequence;

    private void Awake()
    {
        Entity = GetComponent<EntityController>();
        RigidBody = GetComponent<Rigidbody2D>();
        // Uses the serialized renderer when one is assigned, else the first one among the
        // children; SetSprite and SetColor need one to exist.
        spriteRenderer = spriteRenderer ? spriteRenderer : GetComponentInChildren<SpriteRenderer>();
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }

    public void SetColor(Color color)
    {
        spriteRenderer.color = color;
    }

    public void Launch(EntityController target, EntityController owner, List<EffectBase> effects, ProjectileMove move, ProjectileTargeter targeter)
    {
        TargetEntity = target;
        // Aims at the target's position at launch time only, while TargetEntity keeps the entity
        // itself.
        Launch(target.transform.position, owner, effects, move, targeter);
    }

    public void Launch(Vector3 target, EntityController owner, List<EffectBase> effects, ProjectileMove move, ProjectileTargeter targeter)
    {
        this.owner = owner;
        this.effects = effects;
        if (move != null) this.move = move;
        if (targeter != null) this.targeter = targeter;
        this.move.Move(target, this);
    }

    private void FixedUpdate()
    {
        move.MoveUpdate();
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        HitSomething(other);
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        // Stay as well as Enter, so a collider that is already overlapping is checked again on
        // every physics step.
        HitSomething(other);
    }

    public void HitSomething(Collider2D other)
    {
        if (!targeter.CheckHit(other, owner, this))
        {
            return;
        }
        Destroy(gameObject);
    }

    public void TriggerEffects(EntityController target)
    {
        foreach (var effect in effects)
        {
            effect.Activate(target, owner, gameObject);
        }
    }

    public void PlaySequence(Sequence sequence)
    {
        playingSequence = sequence;
        playingSequence.Play();
    }

    private void OnDestroy()
    {
        if (playingSequence != null)
        {
            playingSequence.Kill();
        }
    }
}
