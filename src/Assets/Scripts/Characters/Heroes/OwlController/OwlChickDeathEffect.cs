/*
 * Counts this chick on the owl while it lives. Enabling subscribes to two owl events and calls
 * AddChick, and a later death calls RemoveChick unless Unregister, fired by either event, has
 * already removed the death handler.
 */
using UnityEngine;

public class OwlChickDeathEffect : MonoBehaviour
{
    [SerializeField] private OwlMovement owlMovement;

    private Health health;

    private bool setUpFlag;

    //on awake set up the health
    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
    }

    private void OnEnable()
    {
        if (!owlMovement)
        {
            return;
        }

        owlMovement.OnSecondPhasePreEnter += Unregister;
        owlMovement.OnDisjointChicks += Unregister;

        Register();
    }

    private void OnDisable()
    {
        // Only Register sets setUpFlag, so without an owl reference there is nothing to
        // unsubscribe.
        if (!setUpFlag)
        {
            return;
        }

        owlMovement.OnSecondPhasePreEnter -= Unregister;
        owlMovement.OnDisjointChicks -= Unregister;
    }

    private void Register()
    {
        owlMovement.AddChick();

        health.OnDiedEvent += OnDeath;

        setUpFlag = true;
    }

    private void Unregister()
    {
        health.OnDiedEvent -= OnDeath;
    }

    private void OnDeath(Health _)
    {
        if (setUpFlag && owlMovement)
        {
            owlMovement.RemoveChick();
        }
    }
}
