/*
 * Spawns a copy of a prefab when activated, up to summonCap live copies at once. Each copy is
 * placed at the target or activator, or at a mirrored spawn-offset corner. The copy joins the
 * owner's team and level, and its death lowers the live count.
 */
using UnityEngine;

public class SummonEffect : EffectBase
{
    [SerializeField] private EntityController  summonPrefab;
    [SerializeField] private bool              spawnAtRandomCorner = true;
    [SerializeField] private FloatingTextEffect floatingText;
    [SerializeField] private int               summonCap = 2;
    
    /// <summary>
    /// The spawner's offset is cached at Start and used as the base corner before mirroring.
    /// </summary>
    private                 Vector2 spawnPoint;
    private                 int     summonActive;

    private void Start()
    {
        spawnPoint = CombatSpawner.Instance.SpawnOffset;
    }
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // The cap is checked first, so no checks or spawns happen while it is full.
        if (summonActive >= summonCap)
        {
            return;
        }
        
        if (!owner)
        {
            return;
        }
            
        if (!target && !activator)
        {
            return;
        }

        // The target wins over the activator when both exist.
        var position = target ? target.transform.position : activator.transform.position;

        // The count rises before spawning and falls only through the summon's death event. A
        // summon without Health is never subtracted.
        summonActive++;

        if (spawnAtRandomCorner)
        {
            position = spawnPoint;
            
            // Each check draws a new random value. That gives x mirrored 25%, y mirrored 37.5%,
            // both 28.125% and neither 9.375% of the time.
            if (UnityEngine.Random.value < 0.25)
            {
                position.x *= -1;
            } else if (UnityEngine.Random.value < 0.5)
            {
                position.y *= -1;
            } else if (UnityEngine.Random.value < 0.75)
            {
                position.x *= -1;
                position.y *= -1;
            }
        }

        var clampedPosition = CombatSpawner.Instance.ClampToScreen(position);

        Summon(clampedPosition, owner);

        if (floatingText != null)
        {
            // Passes this component's gameObject as the activator, whatever activator came in.
            floatingText.Activate(target, owner, gameObject);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    private void Summon(Vector2 position, EntityController owner)
    {
        var summon =
            Instantiate(summonPrefab, position, Quaternion.identity);

        // Copies the owner's level to the summon. Both owner and prefab need an
        // AttributeController here.
        summon.GetComponent<AttributeController>().SetLevel(owner.GetComponent<AttributeController>().GetLevel());
        summon.LinkTeam(owner);

        // The copy is turned on only after its level and team are set.
        summon.gameObject.SetActive(true);
        
        if (summon.TryGetComponent<Health>(out var health))
        {
            health.OnDiedEvent += OnSummonDeath;
        }
    }

    private void OnSummonDeath(Health a)
    {
        summonActive--;
    }
}
