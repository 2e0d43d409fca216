/*
 * Single-instance spawner that launches a stationary dummy projectile carrying hotHandEffect,
 * aimed at pet-tagged units, once at start and again each time a wave ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class HotHandSpawner : MonoBehaviour
{
    [SerializeField] private DummyProjectile hotHandPrefab;
    [SerializeField] private EntityController entity;
    public HotHandEffect hotHandEffect;
    private bool started;


    public static HotHandSpawner Instance;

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
        started = true;
        CombatSpawner.Instance.OnEndWave += SpawnHotHand;
        SpawnHotHand();
    }

    /// <summary>
    /// The first OnEnable runs before Start, which subscribes on its own; the started flag keeps
    /// that first pass from adding a second subscription.
    /// </summary>
    private void OnEnable()
    {
        if (started) CombatSpawner.Instance.OnEndWave += SpawnHotHand;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnEndWave -= SpawnHotHand;
    }

    private void SpawnHotHand()
    {
        Vector2 spawnPosition = CombatSpawner.Instance.SpawnOffset + new Vector2(0.5f, 0.5f);
        // Range(0, 4) yields 0 to 3: 0 keeps the corner, 1 flips x, 2 flips y, 3 flips both, e.g.
        // offset (8, 4) becomes (8.5, 4.5) and then (-8.5, -4.5) for case 3.
        switch(Random.Range(0, 4))
        {
            case 1: spawnPosition.x *= -1f; break;
            case 2: spawnPosition.y *= -1f; break;
            case 3: spawnPosition.x *= -1f; spawnPosition.y *= -1f;break;
        }

        DummyProjectile hotHand = Instantiate(hotHandPrefab, spawnPosition, Quaternion.identity);
        hotHand.gameObject.SetActive(true);
        hotHand.Launch(Vector3.zero, entity, new List<EffectBase> { hotHandEffect }, new NoMove(), new SingleTargeterTagged(TargetType.FakePet, new List<string> { "pet" }, true));
    }
}
