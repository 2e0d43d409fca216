/*
 * Places spawnAmount bubble projectiles around this object when it starts and again whenever the
 * combat spawner ends a wave. Each bubble is tracked so ClearBubbles can fade them all out later.
 */
using System.Collections.Generic;
using UnityEngine;

public class OxygenSpawner : MonoBehaviour
{
    [SerializeField] private DummyProjectile bubble;
    [SerializeField] private List<DummyProjectile> bubbles = new List<DummyProjectile>();
    [SerializeField] private int spawnAmount = 2;
    [SerializeField] private List<EffectBase> effects;

    private float delayTimer;
    private EntityController entityController;
    private bool started;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private void Start()
    {
        Spawn();
        started = true;
        CombatSpawner.Instance.OnEndWave += Spawn;
    }

    private void OnEnable()
    {
        // Start already subscribes once, and OnEnable runs before Start on first enable, so
        // subscribing here only after Start avoids two subscriptions and a double spawn each wave.
        if (started) CombatSpawner.Instance.OnEndWave += Spawn;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnEndWave -= Spawn;
    }

    public void ClearBubbles()
    {
        foreach (DummyProjectile d in bubbles)
        {
            // Bubbles that are already destroyed are skipped.
            if (d)
                d.GetComponent<FadeAndDie>().Activate(1f, 5f);
        }
        bubbles = new List<DummyProjectile>();
    }

    private void Spawn()
    {
        for (int i = 0; i < spawnAmount; i ++)
        {
            Vector2 pos = GetBubblePosition();
            var proj = Instantiate(bubble, pos, Quaternion.identity);
            bubbles.Add(proj);
            proj.gameObject.SetActive(true);
            proj.Launch(Vector3.zero, entityController, effects, new NoMove(), null);
        }
    }

    private Vector2 GetBubblePosition()
    {
        var pos = (Vector2)transform.position;
        const float minDistance = 1f;
        const float maxDistance = 3f;
        for (int i = 0; i < 5; i++)
        {
            // Points lie within 2 units, so the 1-unit minimum is what rejects a try; for example
            // an offset of (0.6, 0.4) is about 0.72 away. After five misses the fixed offset (2,
            // 2), about 2.83 away, is used.
            var randomPoint = Random.insideUnitCircle * 2f + pos;
            var dist = Vector2.Distance(randomPoint, pos);
            if (dist >= minDistance && dist <= maxDistance)
            {
                return randomPoint;
            }
        }

        return pos + new Vector2(2f, 2f);
    }
}
