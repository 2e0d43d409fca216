/*
 * Keeps an orb projectile cycling on this object. Start and each wave end restart the reload
 * coroutine. That coroutine waits, spawns the orb as a child, ties it to this entity's team and
 * attribute owner, and listens for it to fire. When the orb fires, the next full-length reload
 * begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcaneRuneProjectileSpawner : MonoBehaviour
{
    [SerializeField] private SmartAutoLaucher orbProjectile;
    [SerializeField] private float orbSpawnDelay = 3f;

    private EntityController entityController;
    private AttributeController attributeController;

    /// <summary>
    /// Only one reload is pending at a time, because ResetReload stops the stored coroutine before
    /// it starts another.
    /// </summary>
    private Coroutine reloadRoutine;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private void OnEnable()
    {
        CombatSpawner.Instance.OnEndWave += ResetReload;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnEndWave -= ResetReload;
    }

    void Start()
    {
        ResetReload();
    }

    [ContextMenu("Reset Instant Reload")]
    private void ResetReload()
    {
        ResetReload(true);
    }

    [ContextMenu("Reset Reload")]
    private void ResetReload(bool instant)
    {
        if (reloadRoutine != null)
            StopCoroutine(reloadRoutine);
        reloadRoutine = StartCoroutine(CreateOrb(instant));
    }

    /// <summary>
    /// Instant reloads wait 0.2 seconds; others wait orbSpawnDelay, which is 3 by default. Team and
    /// owner are set before SetActive, so a prefab saved inactive runs its Awake and OnEnable with
    /// them already in place.
    /// </summary>
    private IEnumerator CreateOrb(bool instant = false)
    {
        float spawnDelay = orbSpawnDelay;
        if (instant)
        {
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            yield return new WaitForSeconds(spawnDelay);
        }
        
        var orb = Instantiate(orbProjectile, transform);
        orb.OnProjectileFire += ProjectileFired;
        orb.GetComponent<EntityController>().LinkTeam(entityController);
        orb.GetComponent<AttributeController>().SetNewOwner(attributeController);
        orb.gameObject.SetActive(true);
    }

    private void ProjectileFired(SmartProjectile smartProjectile)
    {
        ResetReload(false);
    }
}
