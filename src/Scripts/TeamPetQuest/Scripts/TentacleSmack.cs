/*
 * Performs a delayed rectangular area attack toward a point. DrawSmack checks cooldown and range,
 * then spawns a rotated TentacleAnim area between the owner and the target. It then starts Smack,
 * which waits the cooldown-scaled delay, damages units overlapping the area's collider and applies
 * the configured effects. The smacking flag and timer block new smacks while one is pending or
 * cooling down. ExpirationCounter waits for a pending smack before removing the owner, and Abort
 * stops a pending smack and its animation.
 */
#pragma warning disable 0649

using System.Collections.Generic;
using System.Linq;
using Audio;
using BRAVETOR.Utilities;
using UnityEngine;

using Random = System.Random;

public class TentacleSmack : MonoBehaviour
{
    [SerializeField] private float smackDelay = 1;
    /// <summary>
    /// Attribute names passed to CalculateCooldown when turning smackDelay into the actual wind-up
    /// time.
    /// </summary>
    [SerializeField] private List<string> scales = new List<string> {"cdr"};
    
    [SerializeField] private AttributeValue cooldown = new AttributeValue(2, 0);
    [SerializeField] private AttributeValue damage = new AttributeValue(5, 0);
    [SerializeField] private float damagePerLevel = 2;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private bool dieAfterSmack = false;
    [SerializeField] private FadeAndDie fadeAndDie;
    /// <summary>
    /// A value of zero or below disables the timed expiration started in Start.
    /// </summary>
    [SerializeField] private float tentacleDuration = -1;

    /// <summary>
    /// x is the default reach, used as the area's length; y is the area's width.
    /// </summary>
    [SerializeField] private Vector2 shape = new Vector2(2, 4);
    [SerializeField] private TentacleAnim tentacleAnim;

    [SerializeField] private bool tryAnyway = false;
    [SerializeField] private bool friendlyFire = false;

    [SerializeField] private AudioClip soundFX;
    [Range(0f, 1f)] [SerializeField] private float soundFXVolume = 1f;
    
    /// <summary>
    /// Endpoints of the gizmo line only; they play no part in the attack.
    /// </summary>
    private Vector3 aaux;
    private Vector3 baux;

    private AttributeController attributeController;
    private EntityController entityController;

    private GraphicsContainer graphicsContainer;
    private bool smacking;
    private float timer;

    private Coroutine smackRoutineRef;
    private TentacleAnim slapAnimRef;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        // Adds damagePerLevel times the level to flat damage once; for example, level 3 at 2 per
        // level adds 6.
        SetLevel(attributeController.GetLevel());

        if (tentacleDuration > 0)
        {
            StartCoroutine(ExpirationCounter());
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(aaux, baux);
        Gizmos.DrawWireSphere(transform.position, transform.localScale.x / 2);
    }

    public void Activate(EntityController target)
    {
        DrawSmack(target.transform.position);
    }

    public void Activate(EntityController target, float delay)
    {
        // Overwrites smackDelay for this smack and every later one.
        smackDelay = delay;
        Activate(target);
    }

    public void DrawSmack(Vector2 targetDirection, float distance = -1)
    {
        Vector2 from = transform.position;

        // -1 means use the default reach, shape.x.
        distance = distance == -1 ? shape.x : distance;

        // The cooldown is counted from when the smack is drawn, not from when it lands.
        if (smacking || Time.time < timer)
            return;

        // With tryAnyway, targets beyond reach still get a smack, but the area is still only
        // distance long.
        if (!tryAnyway && Vector2.Distance(from, targetDirection) > distance)
            return;

        smacking = true;
        timer = Time.time + cooldown.Value;

        // The perpendicular is taken from the raw offset, then both vectors are used at unit
        // length.
        var nomalled = targetDirection - from;
        var middleDirection = Vector2.Perpendicular(nomalled).normalized;
        nomalled = nomalled.normalized;

        var ray = new Ray(from, nomalled);

        // These points only feed the gizmo line set below.
        Vector2 whatTheHelldir = ray.GetPoint(distance);
        Vector2 whatTheHelldir00 = middleDirection * shape.y / 2;
        Vector2 whatTheHelldir01 = whatTheHelldir - whatTheHelldir00;
        Vector2 whatTheHelldir02 = from + whatTheHelldir00;
        // The area is centred halfway along the reach. For example, a distance of 2 toward +x
        // centres it at from + (1, 0), and DrawAreaSlap scales its length to distance.
        slapAnimRef = DrawAreaSlap(ray.GetPoint(distance / 2f), nomalled, distance);

        aaux = whatTheHelldir01;
        baux = whatTheHelldir02;
        // The actual wind-up is smackDelay adjusted by the owner's attributes named in scales.
        var attackTime = attributeController.CalculateCooldown(smackDelay, scales);
        smackRoutineRef = StartCoroutine(Smack(attackTime, slapAnimRef));
    }

    private void SetLevel(int level)
    {
        damage.Flat += (damagePerLevel * level);
    }

    private TentacleAnim DrawAreaSlap(Vector2 spawnPosition, Vector3 angle, float shapeX = -1)
    {
        var slap = Instantiate(tentacleAnim, spawnPosition, Quaternion.identity, transform);
        var slapTransform = slap.transform;
        // Turns the direction into a z rotation in degrees; for example, (0, 1) gives 90.
        var aa = Mathf.Atan2(angle.y, angle.x) * Mathf.Rad2Deg;
        slapTransform.eulerAngles = new Vector3(0, 0, aa);
        slapTransform.gameObject.SetActive(true);

        // x follows the reach passed in, y the configured width.
        slapTransform.localScale = new Vector3(shapeX, shape.y);
        return slap;
    }

    private System.Collections.IEnumerator Smack(float delay, TentacleAnim slap)
    {
        // The animation's fill uses this same delay, so the visuals and the hit line up.
        slap.Anim(delay);
        yield return new WaitForSeconds(delay);

        var coll = slap.GetComponent<Collider2D>();
        var filter = new ContactFilter2D().NoFilter();
        var list = new List<Collider2D>();

        HelperExtras.Shake(1, 1, 0.2f);
        graphicsContainer.QuiverAnimation();

        // Cleared before damage, so a new smack can be drawn once the cooldown allows and
        // ExpirationCounter can proceed.
        smacking = false;
        
        // Gathers every collider touching the area's collider, with no layer or trigger filtering.
        Physics2D.OverlapCollider(coll, filter, list);
        var find = list.Select(a => a.GetComponent<EntityController>()).Where(a => a != null)
            .Where(a => a.Type == EntityType.Unit);

        if (!friendlyFire)
        {
            // Without friendlyFire, only units on a team other than the owner's are hit.
            find = find.Where(a => a.Team != entityController.Team);
        }

        var attackTarget = attributeController.GetAttribute("dmg");

        // The configured damage and the owner's dmg attribute are combined first, then read as one
        // Value.
        var fullDamage = (damage + attackTarget).Value;

        foreach (var e in find)
        {
            e.GetComponent<Health>().TakeDamage(new DamagePayload(fullDamage, entityController));

            foreach (var effectBase in effects)
            {
                // Each effect reloads the owner's attributes before it is applied to each target.
                effectBase.LoadAttributes(attributeController);
                effectBase.Activate(e, entityController, entityController.gameObject);
            }
        }

        if (soundFX)
        {
            SoundManager.Play(soundFX, soundFXVolume * AudioVolumes.EffectVolume);
        }

        // dieAfterSmack removes the owner after its first hit, fading when a FadeAndDie is set and
        // destroying immediately otherwise.
        if (dieAfterSmack)
        {
            if (fadeAndDie)
            {
                fadeAndDie.Activate(0.2f, 0.5f);
            }
            else
            {
                Destroy(entityController.gameObject);
            }
        }
    }

    private System.Collections.IEnumerator ExpirationCounter()
    {
        yield return new WaitForSeconds(tentacleDuration);

        // Lets a pending smack land first; setting smacking afterwards blocks any new smack during
        // removal.
        while (smacking)
            yield return null;
        
        smacking = true;
        if (fadeAndDie)
        {
            fadeAndDie.Activate();
        }
        else
        {
            Destroy(entityController.gameObject);
        }
    }

    public void Abort()
    {
        // Clearing the flag allows a new smack, though the cooldown timer still applies.
        smacking = false;
        if (smackRoutineRef != null)
            StopCoroutine(smackRoutineRef);
        slapAnimRef?.Abort();
    }
}
