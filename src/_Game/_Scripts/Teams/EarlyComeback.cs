/*
 * Cancels the linked object toggle once every summon of the latest batch has died. Each new batch
 * resets the alive count, drops the death listeners on the previous batch and listens to the new
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class EarlyComeback : MonoBehaviour
{
    [SerializeField] private DirectionalSummonEffect directionalSummon;
    [SerializeField] private ToogleGameObjectsSkill toogleGameObjects;
    private List<EntityController> oldSummons = new List<EntityController>();
    private int aliveCount = 0;

    private void Awake()
    {
        directionalSummon.OnSummonCreation += OnSummon;
    }

    private void OnSummon(List<EntityController> summons)
    {
        aliveCount = summons.Count;
        foreach (var item in oldSummons)
        {
            if(item != null)
                item.GetComponent<Health>().OnDiedEvent -= OnSummonDeath;
        }
        foreach (var item in summons)
        {
            item.GetComponent<Health>().OnDiedEvent += OnSummonDeath;
        }

        oldSummons = new List<EntityController>(summons);
    }

    private void OnSummonDeath(Health a)
    {
        // Only deaths from the current batch reach here, since listeners on older summons were
        // removed.
        aliveCount--;
        if (aliveCount <= 0) {
            toogleGameObjects?.CancelToogle();
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps surviving summons from calling back into a destroyed component.
        foreach (var item in oldSummons)
        {
            if (item != null)
                item.GetComponent<Health>().OnDiedEvent -= OnSummonDeath;
        }
    }
}
