/*
 * Projectile skill that fires every time it is tried. Each call launches a copy of the dummy
 * projectile toward a random point within Range, with an optional random sprite, a tint and a set
 * lifetime, then may turn the graphics toward that point and plays a random sound.
 */
using UnityEngine;

public class SpamSkill : ProjectileSkill
{
    [SerializeField] private float duration = 5;
    [SerializeField] private Color projectileTint = Color.white;
    [SerializeField] private bool lookAtTarget = true;
    [SerializeField] private AudioClip[] spamSFX;
    private int spamCount = 0;

    public override bool TrySkill(out float cooldown)
    {
        // Uses the attribute controller's cooldown when one exists, else the base Cooldown.
        cooldown = AttributeController ? AttributeController.CalculateCooldown(CooldownAttribute) : Cooldown;
        // insideUnitCircle gives a point in the unit disc, so the target lies at most Range from
        // the current position.
        var pos = Random.insideUnitCircle * Range + (Vector2)transform.position;
        var dummyProjectile = Instantiate(DummyProjectilePrefab, transform.position, Quaternion.identity);
        dummyProjectile.gameObject.SetActive(true);
        LoadAttributes();

        if (ProjectileSprites.Length > 0)
        {
            dummyProjectile.SetSprite(ProjectileSprites[Random.Range(0, ProjectileSprites.Length)]);
        }
        dummyProjectile.SetColor(projectileTint);
        dummyProjectile.Launch(
            pos,
            Entity,
            ProjectileEffects,
            Move?.GetMove(),
            Targeter?.GetTargeter()
        );
        
        var time = dummyProjectile.GetComponent<ProjectileExpirationTimer>();
        if (time)
        {
            time.SetUp(duration);
        }

        if (lookAtTarget)
        {
            GraphicsContainer.LookAt(pos);
            GraphicsContainer.AttackAnimation();
        }

        OnSkillActivated?.Invoke();
        // Picks one clip at random, so the array needs at least one entry.
        Audio.SoundManager.Play(spamSFX[Random.Range(0,spamSFX.Length)],AudioVolumes.BardVolume);
        // Because this is always true, SkillController starts a cooldown on every try, and skills
        // after it in the priority list never get a turn.
        return true;
    }
}
