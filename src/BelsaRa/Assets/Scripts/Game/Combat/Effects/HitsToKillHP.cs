/*
 * Makes the object's health count in hits. Any positive damage is cut to exactly 1, and by default
 * heals above 1 are also capped at 1. Both handlers are registered with the value -99 beside them.
 */
using UnityEngine;

public class HitsToKillHP : MonoBehaviour
{
    [SerializeField] private bool reduceHeal = true;

    private Health health;
    private HealthBar healthBar;

    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
        healthBar = gameObject.GetComponentPlugged<HealthBar>();
    }

    void Start()
    {
        healthBar.ChangeBarLines(1);

        health.OnBeforeDamageDealt += (-99, (payload) =>
        {
            // Zero and negative damage pass through unchanged; only real hits are turned into 1.
            if (payload.Value <= 0) return payload;
            payload.Value = 1;
            return payload;
        });

        if (reduceHeal)
        {
            health.OnBeforeHealDealt += (-99, (payload) =>
            {
                // Heals of 1 or less are left alone, so the cap only lowers larger heals.
                if (payload.Value <= 1) return payload;
                payload.Value = 1;
                return payload;
            });
        }
    }


}
