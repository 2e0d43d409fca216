/*
 * Reports unit deaths from a single shared manager. Trigger runs every configured DeathTrigger on
 * the dying unit's Health, then raises OnEntityDie with that unit's EntityController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeathTriggerManager : MonoBehaviour {
    public Action<EntityController> OnEntityDie;

    [SerializeField] private List<DeathTrigger> triggers = new List<DeathTrigger> {
    };

    public static DeathTriggerManager Instance;

    private void Awake() {
        // The first manager to wake up is kept. Any later one destroys its whole GameObject.
        if (Instance) {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    public void Trigger(Health dyingUnitHealth) {
        foreach (var trigger in triggers) {
            trigger.Activate(dyingUnitHealth);
        }
        
        // GetComponent returns null when the dying object has no EntityController, so subscribers
        // can receive null.
        OnEntityDie?.Invoke(dyingUnitHealth.GetComponent<EntityController>());
    }
}
