/*
 * Builds a temporary trigger box reaching from the activator, or else the owner, toward the
 * target, waits the activation delay, then applies every listed sub-effect to each enemy unit
 * inside and destroys the box. Activate runs CreateArea, then the DelayAuxiliar coroutine, which
 * ends in AffectOnArea. The delay is seeded in Awake and rescaled by LoadAttributes. It also sets
 * how long the optional warning visual fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AoELineEffect : EffectBase
{
    [SerializeField] private Vector2 shape = new Vector2(4f, 2f);
    [SerializeField] private bool attachToActivator = false;
    [SerializeField] private bool flexibleRange = false;
    [SerializeField] private float activationDelay = -1f;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private AoELineVisualPlugin visualAuxiliar;
    private float currentActivationDelay = 0f;
    private void Awake()
    {
        currentActivationDelay = activationDelay;
    }
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null || owner == null)
        {
            return;
        }
        Vector2 direction = target.transform.position - owner.transform.position;
        var boxCollider = CreateArea(direction, owner, activator);
        StartCoroutine(DelayAuxiliar(currentActivationDelay, boxCollider, owner, activator));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Only a positive delay is scaled through the cooldown calculation; anything else becomes
        // -1, which DelayAuxiliar treats as no wait.
        currentActivationDelay = activationDelay > 0f ? attributeController.CalculateCooldown(activationDelay) : -1f;
        foreach ( EffectBase effect in effects)
        {
            effect.LoadAttributes(attributeController);
        }
    }

    private IEnumerator DelayAuxiliar(float delay, BoxCollider2D boxCollider, EntityController owner, GameObject activator = null)
    {
        // Yielding null on a non-positive delay still defers the overlap check by one frame.
        yield return delay > 0f ? new WaitForSeconds(delay) : null;
        AffectOnArea(boxCollider, owner, activator);
    }

    private BoxCollider2D CreateArea(Vector3 direction, EntityController owner, GameObject activator = null)
    {
        var transform = activator?.transform ?? owner.transform;

        // Direction is measured from the owner even when the box starts at the activator. With
        // flexibleRange, owner (0,0) and target (3,4) give a length of 5 at about 53 degrees;
        // otherwise the length is shape.x.
        float distance = flexibleRange ? direction.magnitude : shape.x;

        var ray = new Ray(transform.position, direction);

        GameObject clone = new GameObject("AoELine");
        BoxCollider2D colliderClone = clone.AddComponent<BoxCollider2D>();
        colliderClone.isTrigger = true;

        if (visualAuxiliar != null)
        {
            //El VFX tiene que ser instanciado, no se puede pasar el cartel
            AoELineVisualPlugin visual = Instantiate(visualAuxiliar, clone.transform.position, Quaternion.identity, clone.transform);
            visual.Duration = Mathf.Max(0.1f, currentActivationDelay);   // duration = tiempo de hit
            visual.gameObject.SetActive(true);
        }

        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        if (attachToActivator)
            clone.transform.parent = transform;

        // The ray normalizes direction, so half the length along it is the box centre; the scale
        // then stretches the collider's default unit box to length by shape.y.
        clone.transform.position = ray.GetPoint(distance / 2f);
        clone.transform.eulerAngles = new Vector3(0f, 0f, angle);
        clone.transform.gameObject.SetActive(true);
        clone.transform.localScale = new Vector3(distance, shape.y);
        return colliderClone;
    }

    private void AffectOnArea(BoxCollider2D boxCollider, EntityController owner, GameObject activator = null)
    {
        // NoFilter collects every overlapping collider, triggers included; the query then keeps
        // only units whose team differs from the owner's.
        ContactFilter2D contactFilter = new ContactFilter2D().NoFilter();
        List<Collider2D> colliders = new List<Collider2D>();
        Physics2D.OverlapCollider(boxCollider, contactFilter, colliders);
        foreach(var entity in colliders
            .Select(x => x.GetComponent<EntityController>())
            .Where(x => x != null)
            .Where(x => x.Type == EntityType.Unit)
            .Where(x => x.Team != owner.Team))
        {
            foreach (EffectBase effect in effects)
            {
                effect.Activate(entity, owner, activator);
            }
        }
        Destroy(boxCollider.gameObject);
    }

    public float GetDelay()
    {
        return currentActivationDelay;
    }
}
