/*
 * Spawns waves of hook objects at random, spaced-out spots in the play area, repeating without
 * end. Awake keeps a single instance, and Start waits initialDelay, reads the spawner's screen
 * bounds, then starts the wave loop. Each wave clears the shared list of used spots and calls
 * SpawnHook amount times, and SpawnHook adds every spot it picks to that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeepFishingRework : MonoBehaviour
{
    [SerializeField] private float respawnTimer = 10.0f;
    [SerializeField] private int amount = 25;
    [SerializeField] private GameObject hookPrefab;
    [SerializeField] private float minDist = 1.5f;
    [SerializeField] private float initialDelay = 2.0f;

    public static DeepFishingRework Instance;

    private List<Vector2> bannedPositions = new();
    private Vector2 boundsAux;
    private EntityController entity;

    private void Awake()
    {
        // A second copy destroys itself so Instance keeps pointing at the first one.
        if (Instance)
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
        // The bounds are one unit smaller on each axis, which keeps hooks off the screen edge.
        boundsAux = CombatSpawner.Instance.ScreenBounds + new Vector2(-1, -1);
        StartCoroutine(HookSpawnRoutine());
    }
    private IEnumerator HookSpawnRoutine()
    {
        // With the defaults a cycle lasts 25 × 0.2 s of spawning plus 10 s of waiting, 15 s in
        // all. Only the spacing record is reset, not the hooks spawned earlier.
        while (true)
        {
            bannedPositions.Clear();
            for (var i = 0; i < amount; i++)
            {
                SpawnHook();
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(respawnTimer);
        }
    }

    private void SpawnHook()
    {
        var success = false;
        var hookSpot = Vector2.zero;
        // There are up to 50 random tries. A spot at minDist or closer to any spot already used
        // this wave is rejected. After 50 failures the hook goes to the center, and that spot is
        // recorded like any other.
        for(var k = 0; k < 50; k++)
        {
            hookSpot = new Vector2(Random.Range(-boundsAux.x, boundsAux.x), Random.Range(-boundsAux.y, boundsAux.y));
            var freeSpot = true;
            foreach(var position in bannedPositions)
            {
                if (Vector2.Distance(hookSpot, position) > minDist) continue;
                freeSpot = false;
                break;
            }
            if (!freeSpot) continue;
            success = true;
            break;
        }
        if (!success)
        {
            // instead of failing, just put it at the center
            hookSpot = Vector2.zero;
        }
        bannedPositions.Add(hookSpot);
        var hookRef = Instantiate(hookPrefab, hookSpot, Quaternion.identity, transform);
        hookRef.SetActive(true);
    }
    
}
