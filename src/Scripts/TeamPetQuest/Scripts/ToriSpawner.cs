/*
 * Singleton that places one tori object inside the arena, first after an initial delay and again
 * after each TriggerRespawn. Each respawn is delayed, and requests that arrive during the wait are
 * ignored. A position is taken from a random non-boss unit within 30 units that is on another
 * team, clamped to the arena bounds. When no such units are left, a random point is used instead.
 * Spots within 2 units of a banned position are rejected, and after 10 failed attempts the origin
 * is used.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class ToriSpawner : MonoBehaviour
{
    [SerializeField] private float initialDelay = 2f;
    [SerializeField] private float respawnTimer = 10f;
    [SerializeField] private GameObject toriPrefab;
    /// <summary>
    /// Spawn points must lie more than 2 units from each of these.
    /// </summary>
    [SerializeField] private List<Vector2> banedPositions = new List<Vector2>
    {
        new Vector2(6.5f, 3),
        new Vector2(6.5f, -3),
        new Vector2(-6.5f, 3),
        new Vector2(-6.5f, -3),
        new Vector2(0,-3),
    };

    public static ToriSpawner Instance;

    private bool spawningTori;
    private Vector2 boundsAux;
    private EntityController entity;

    private void Awake()
    {
        // A later duplicate destroys itself, leaving the first instance registered.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        entity = gameObject.GetComponentPlugged<EntityController>();
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(initialDelay);
        // Used as half extents: positions range from -boundsAux to +boundsAux on each axis.
        boundsAux = CombatSpawner.Instance.SpawnOffset + new Vector2(0.5f, 0.5f); // Wall thickness

        SpawnTori();
    }

    private void SpawnTori()
    {
        // teamId with matchTeam false keeps units of every team except the spawner's own.
        TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 30, out var foundTargets, entity.Team);

        var found = false;
        Vector2 spawnPosAux = default;

        for (int i = 0; i < 10; i++) // Try N times to find a valid position
        {
            if (foundTargets.IsEmpty()) // When no units are found
            {
                spawnPosAux = new Vector2(Random.Range(-boundsAux.x, boundsAux.x), Random.Range(-boundsAux.y, boundsAux.y));
            }
            else
            {
                // Removing the pick means each attempt tries a different unit. A boss still uses
                // up an attempt, and once the list is empty the remaining attempts use random
                // points.
                var unit = foundTargets.Random();
                foundTargets.Remove(unit);
                if (unit.IsOfTag("boss")) continue;

                spawnPosAux = unit.transform.position;
                spawnPosAux.x = Mathf.Clamp(spawnPosAux.x, -boundsAux.x, boundsAux.x);
                spawnPosAux.y = Mathf.Clamp(spawnPosAux.y, -boundsAux.y, boundsAux.y);
            }

            var isValidPosition = true;
            foreach (var banedPosition in banedPositions) // Check for forbidden places
            {
                if (Vector2.Distance(spawnPosAux, banedPosition) <= 2) // Check for minimum distane from forbidden place
                {
                    isValidPosition = false;
                    break;
                }
            }

            if (isValidPosition) // Break if good position
            {
                found = true;
                break;
            }
        }

        if (!found) // Fall back to the center if no valid position was found
        {
            spawnPosAux = Vector2.zero;
        }

        // Clearing the flag lets the next TriggerRespawn be accepted.
        spawningTori = false;
        var tori = Instantiate(toriPrefab, spawnPosAux, Quaternion.identity, transform);

        tori.gameObject.SetActive(true);
    }

    public void TriggerRespawn()
    {
        // Only one respawn can be queued at a time.
        if (spawningTori) return;
        spawningTori = true;
        StartCoroutine(RespawnTimer());
    }

    IEnumerator RespawnTimer()
    {
        yield return new WaitForSeconds(respawnTimer);
        SpawnTori();
    }
}
