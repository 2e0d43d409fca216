/*
 * Ends a projectile after a set time. It can start a looping fade near the end, then either
 * destroy the object or report a hit on nothing. SetUp starts the timers, either from Start when
 * autoSetUp is set or from outside.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ProjectileExpirationTimer : MonoBehaviour
{
    [SerializeField] private SpriteRenderer renderer;

    [SerializeField] private bool autoSetUp;
    [SerializeField] private float autoTimer = 8;
    [SerializeField] private bool blinkFlag = true;
    [SerializeField] private bool hitNull;
    
    private IProjectileEntity projectile;

    private void Awake()
    {
        // SmartProjectile is checked first; DummyProjectile is used only when none is found.
        projectile = GetComponent<SmartProjectile>();
        if (projectile == null)
            projectile = GetComponent<DummyProjectile>();
        // A renderer assigned in the inspector is kept; otherwise the one on this object is used.
        renderer = renderer ? renderer : GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        if (autoSetUp)
        {
            SetUp(autoTimer);
        }
    }

    private void OnDestroy()
    {
        // The fade loop never ends on its own, so its tweens are killed when the object goes.
        renderer.DOKill();
        transform.DOKill();
    }

    public void SetUp(float timer)
    {
        if (blinkFlag)
        {
            // Blinking starts at 75% of the timer. With timer 8 it begins at 6 seconds and the
            // object ends at 8.
            StartCoroutine(Blink(timer));
        }
        if (hitNull)
        {
            // With hitNull the object is not destroyed here. The projectile is told it hit nothing
            // when the timer runs out.
            StartCoroutine(Hit(timer));
        }
        else
        {
            Destroy(gameObject, timer);
        }
    }

    private IEnumerator Blink(float timer)
    {
        yield return new WaitForSeconds(timer * .75f);

        // Fades from full alpha to 0.1 over half a second, restarting from full each loop.
        renderer.DOFade(.1f, 0.5f).From(1).SetLoops(-1);
    }

    private IEnumerator Hit(float timer)
    {
        yield return new WaitForSeconds(timer);
        projectile.HitSomething(null);
    }
}
