/*
 * Kills this object's Health when the assigned owner Health raises its death event, listening only
 * while this component is enabled.
 */
using UnityEngine;

public class CollectiveDeath : MonoBehaviour
{
    [SerializeField] Health ownerHealth;
    Health myHealth;
    
    void Awake()
    {
        myHealth = gameObject.GetComponentPlugged<Health>();
    }

    private void OnEnable()
    {
        ownerHealth.OnDiedEvent += OnDeath;
    }    

    private void OnDisable()
    {
        ownerHealth.OnDiedEvent -= OnDeath;
    }

    private void OnDeath(Health a)
    {
        myHealth.Die();
    }
}
