/*
 * When a wave ends, spawns eye prefabs at random points inside the combat spawner's offset bounds.
 * Nothing spawns when the wave counter reads zero or equals its maximum, and a difficulty-based
 * chance can also skip the spawn. Start caches the bounds and subscribes Aux to the end-wave
 * event. Aux fills the occupied-position list from nearby units, then calls SpawnEye two or three
 * times. Each call keeps its eye more than minDist from those units and from eyes already placed
 * in that call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomEyeSpawner : MonoBehaviour
{
    private List<Vector2> positions = new List<Vector2>();
    /// <summary>
    /// A candidate closer than or equal to this distance from any occupied point is rejected.
    /// </summary>
    private float minDist = 3;
    [SerializeField] private GameObject eyePrefab;
    private Vector2 boundsAux = Vector2.zero;
    private void Start()
    {
        // Bounds are read once here, so later changes to SpawnOffset are not seen by this spawner.
        boundsAux = CombatSpawner.Instance.SpawnOffset;
        CombatSpawner.Instance.OnEndWave += Aux;
    }
    private void Aux()
    {
        var (current, max) = CombatSpawner.Instance.GetWaveProgress();
        if (current == 0 || current == max) return;
        var difficulty = DifficultyManager.Instance.Difficulty;
        // Any difficulty other than 1 or 2 keeps this 25% chance. Example: on normal, a
        // Random.value of 0.8 exceeds 0.75, so no eyes spawn this wave.
        float chance = 0.25f;
        if (difficulty == 1) chance = 0.75f; // normal -> 75% chance
        else if (difficulty == 2) chance = 1f; // hard -> 100% chance
        if (Random.value > chance) return;
        int eyeCount = 2;
        if (difficulty == 2) eyeCount = 3; // hard -> 3 eyes
        var entityControllers = new List<EntityController>();
        // Units within radius 30 become the exclusion list. Reassigning positions here drops eyes
        // placed in earlier waves from the list.
        TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 30, out entityControllers, 2);
        positions = entityControllers.Select(x => (Vector2)x.transform.position).ToList();
        for (int i = 0; i < eyeCount; i++) SpawnEye();
    }
    private void SpawnEye()
    {
        bool foundPosition = false;
        Vector2 randomPosition = Vector2.zero;
        // Up to 50 random attempts. If all fail, the eye falls back to the world origin, even if
        // that point is near a unit.
        for (int i = 0; i < 50; i++)
        {
            randomPosition = new Vector2(
                Random.Range(-boundsAux.x, boundsAux.x),
                Random.Range(-boundsAux.y, boundsAux.y)
            );
            bool isValid = true;
            foreach (var pos in positions)
            {
                if (Vector2.Distance(randomPosition, pos) <= minDist)
                {
                    isValid = false;
                    break;
                }
            }
            if (isValid)
            {
                foundPosition = true;
                break;
            }
        }
        if (!foundPosition) randomPosition = Vector2.zero;
        // Recording the chosen point makes the next eyes in this wave avoid it.
        positions.Add(randomPosition);
        GameObject eye = Instantiate(eyePrefab, randomPosition, Quaternion.identity);
        eye.SetActive(true);
    }
}
