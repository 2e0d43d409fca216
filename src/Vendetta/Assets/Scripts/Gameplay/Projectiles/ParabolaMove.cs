/*
 * Moves a projectile in an arc toward a target with DOTween: a linear X tween over Duration runs
 * alongside a sequence that raises and then lowers Y while scaling the projectile up and down.
 */
using UnityEngine;
using DG.Tweening;
using static UnityEngine.ParticleSystem;

public class ParabolaMove : ProjectileMove
{
    public float Duration;
    public float SelfDestroyDelay;
    public ProjectileExpirationTimer ProjectileExpiration;

    private readonly float heightBoost = 2;

    public override void Move(Vector3 targetPosition, IProjectileEntity projectile)
    {
        Transform projectileTransform = projectile.transform;
        var dur2 = Duration/2;

        float dx = Mathf.Abs(targetPosition.x - projectileTransform.position.x);
        
        projectileTransform.DOMoveX(targetPosition.x, Duration).SetEase(Ease.Linear);
        Sequence seq = DOTween.Sequence();
        // Y rises for half the duration to dx/12 + 2 above the start (dx 12 gives 3) while scale
        // grows to 2.5. It then falls to the target height while scale shrinks to 0.75, and the
        // scale finally bounces back to 1 over 0.5 s.
        seq.Append(projectileTransform.DOMoveY(dx / 12 + projectileTransform.position.y + heightBoost, dur2).SetEase(Ease.OutCubic))
            .Join(projectileTransform.DOScale(2.5f, dur2))
            .Append(projectileTransform.DOMoveY(targetPosition.y, dur2).SetEase(Ease.InCubic))
            .Join(projectileTransform.DOScale(0.75f, dur2))
            .Append(projectileTransform.DOScale(1, 0.5f).SetEase(Ease.InOutBounce));
        
        projectile.PlaySequence(seq);

        // Set only when both a positive delay and a timer exist.
        if (SelfDestroyDelay > 0f && ProjectileExpiration)
        {
            ProjectileExpiration.SetUp(Duration + SelfDestroyDelay);
        }       
    }

    /// <summary>
    /// Empty because the tweens drive all of the movement.
    /// </summary>
    public override void MoveUpdate()
    {
    }
}
