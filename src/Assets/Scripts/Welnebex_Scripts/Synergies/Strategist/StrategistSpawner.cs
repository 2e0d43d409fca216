/*
 * Single-instance spawner that keeps one capture circle in play at a time: it places a circle at a
 * randomly mirrored corner of the spawn offset, and when that circle is captured it runs the aura
 * emitter for 8 seconds, stops it, then places the next circle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrategistSpawner : MonoBehaviour
{
    [SerializeField] private StrategistCapture StrategistPrefab;
    [SerializeField] private EntityController entity;
    [SerializeField] private AuraEmitter auraEmitter;

    /// <summary>
    /// Assigned by StrategistBonus right after instantiation, which is before Start spawns the
    /// first circle; every circle receives this same list.
    /// </summary>
    public List<EffectBase> Effects = new List<EffectBase>();
    public static StrategistSpawner Instance;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    private void Start()
    {
        SpawnStrategist();
    }

    private void SpawnStrategist()
    {
        Vector2 spawnPosition = CombatSpawner.Instance.SpawnOffset;
        switch (Random.Range(0, 4))
        {
            case 1: spawnPosition.x *= -1f; break;
            case 2: spawnPosition.y *= -1f; break;
            case 3: spawnPosition.x *= -1f; spawnPosition.y *= -1f; break;
        }

        StrategistCapture Strategist = Instantiate(StrategistPrefab, spawnPosition, Quaternion.identity);
        Strategist.Effects = Effects;
        Strategist.OnCapture += SpawnNext;
        Strategist.gameObject.SetActive(true);
    }

    private void SpawnNext()
    {
        auraEmitter.StartAura();
        StartCoroutine(SpawnDelay());
    }

    private IEnumerator SpawnDelay()
    {
        yield return new WaitForSeconds(8f);
        auraEmitter.StopAura();
        SpawnStrategist();
    }
}
