/*
 * What movers and targeters use from a projectile: its entity, body and transform, its hit
 * handling, its effect triggering and its tween playback.
 */
using DG.Tweening;
using UnityEngine;

public interface IProjectileEntity
{
    EntityController Entity { get; }
    Rigidbody2D RigidBody { get; }
    Transform transform { get; }

    void HitSomething(Collider2D other);
    void PlaySequence(Sequence sequence);
    void TriggerEffects(EntityController target);
}
