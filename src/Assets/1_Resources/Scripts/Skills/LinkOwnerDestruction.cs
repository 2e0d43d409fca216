/*
 * Ties this entity's lifetime to another Health. When that owner dies, this entity is either
 * killed through its own Health or has its GameObject destroyed, depending on killNotDestroy.
 */
using UnityEngine;

public class LinkOwnerDestruction : MonoBehaviour
{
    [SerializeField] private Health ownerHealth;
    [SerializeField] private bool killNotDestroy = false;

    private EntityController entity;
    
    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable and unsubscribed in OnDisable, so a disabled object ignores the
        // owner's death.
        ownerHealth.OnDiedEvent += Activate;
    }

    private void OnDisable()
    {
        ownerHealth.OnDiedEvent -= Activate;
    }

    private void Activate(Health a)
    {
        if (killNotDestroy)
        {
            // Does nothing when the entity has no Health component.
            entity.GetComponent<Health>()?.Die();
            return;
        }

        Destroy(entity.gameObject);
    }
}
