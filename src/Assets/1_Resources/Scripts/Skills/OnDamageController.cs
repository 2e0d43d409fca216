/*
 * Relays damage amounts to local listeners and then to the owner controller, so an amount reported
 * at one controller is also reported at every owner above it in the chain.
 */
using System;
using UnityEngine;

public class OnDamageController : MonoBehaviour
{
    public OnDamageController OwnerOnDamageController;

    public Action<float> OnDamageCaused;

    public void DamageCaused(float amount)
    {
        // Zero or negative amounts reach no listener, including the owners.
        if (amount <= 0f) return;
        OnDamageCaused?.Invoke(amount);

        if (OwnerOnDamageController) OwnerOnDamageController.DamageCaused(amount);
    }

    public void SetNewOwner(OnDamageController owner)
    {
        OwnerOnDamageController = owner;
    }
}
