/*
 * Scales down damage taken by this entity by 25% per living hero, using a handler added to
 * Health's OnBeforeDamageDealt paired with -100. The hero count is refreshed when a hero spawns or
 * a hero-tagged entity dies. Each refresh runs one frame later in a coroutine, and a newer request
 * cancels a pending one.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class KingDamageReduction : MonoBehaviour
{
    private int heroesAlive;

    private Coroutine updateRoutineRef;

    private void Awake()
    {
        var health = gameObject.GetComponentPlugged<Health>();
        health.OnBeforeDamageDealt += (-100, payload =>
        {
            // For example, 2 living heroes give a multiplier of 0.5, and 4 give 0.
            payload.Value *= (1 - (0.25f * heroesAlive));
            return payload;
        });
    }

    private void Start()
    {
        UpdateValue();
    }

    /// <summary>
    /// Subscribes to both singletons, so they must exist before this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        PartyController.Instance.OnHeroSpawn += HeroSpawn;
        DeathTriggerManager.Instance.OnEntityDie += HeroDeath;
    }

    private void OnDisable()
    {
        PartyController.Instance.OnHeroSpawn -= HeroSpawn;
        DeathTriggerManager.Instance.OnEntityDie -= HeroDeath;
    }

    private void HeroSpawn(EntityController spawningEntity)
    {
        UpdateValue();
    }

    private void HeroDeath(EntityController spawningEntity)
    {
        // Deaths of entities without the "hero" tag leave the count unchanged.
        if (!spawningEntity.IsOfTag("hero"))
            return;

        UpdateValue();
    }

    private void UpdateValue()
    {
        if (updateRoutineRef != null)
            StopCoroutine(updateRoutineRef);

        updateRoutineRef = StartCoroutine(UpdateRoutine());
    }

    private IEnumerator UpdateRoutine()
    {
        // Waits a frame so the party list is read after the spawn or death event has run.
        yield return null;

        // Counts party pairings whose third item is set.
        heroesAlive = PartyController.Instance.PartyPairingList.Sum(x => x.Item3 != null ? 1 : 0);
    }
}
