/*
 * Runs an egg entity that counts kills from global death events and fills its casting bar. When
 * enough kills have been counted and the "LichPhylacterySelf" buff is present, it spawns a lich.
 * An egg tied to a party position allows only one egg per position through a static registry; its
 * liches follow the party's follow point, copy the paired hero's attributes, and spread out in a
 * ring. An egg without a party position spawns a shadow enemy instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LichEggController : MonoBehaviour
{
    [SerializeField] private LichPointFollowerSetter lichPrefab;
    [SerializeField] private EntityController shadowEnemyPrefab;
    /// <summary>
    /// The number of counted deaths needed before a spawn.
    /// </summary>
    [SerializeField] private int requiredKills = 15;

    /// <summary>
    /// Radius of the ring of follow offsets given to the liches.
    /// </summary>
    private float lichOffsetDistance = 0.75f;

    private EntityController entity;
    private CastingBar castingBar;
    private Transform followPoint;
    private BuffController buffController;
    /// <summary>
    /// Allied liches spawned by this egg that are still alive; LichDie removes them.
    /// </summary>
    List<LichPointFollowerSetter> liches = new List<LichPointFollowerSetter>();

    int currentKills = 0;
    private bool started;

    /// <summary>
    /// Shared by all eggs and keyed by partyDataPosition. OnDisable removes an egg, which frees its
    /// slot.
    /// </summary>
    private static List<LichEggController> lichEggControllers = new List<LichEggController>();

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();

        if (entity.partyDataPosition != -1)
        {
            // An egg already registered for the same party position causes this new one to be
            // destroyed before its other components are cached.
            if (lichEggControllers.Find(x => x.entity.partyDataPosition == entity.partyDataPosition))
            {
                Destroy(entity.gameObject);
                return;
            }
            
            lichEggControllers.Add(this);
        }
        
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void Start()
    {
        // OnEnable runs before Start on the first enable, so this flag keeps the first
        // subscription in Start and stops it happening twice; later re-enables subscribe in
        // OnEnable.
        started = true;
        DeathTriggerManager.Instance.OnEntityDie += UnitDeath;
        if (entity.partyDataPosition != -1)
        {
            followPoint = PartyController.Instance.GetFollowPoint(entity.partyDataPosition);
        }

        StartCoroutine(SummonRoutine());
    }

    private void OnEnable()
    {
        if (started) DeathTriggerManager.Instance.OnEntityDie += UnitDeath;
    }

    private void OnDisable()
    {
        DeathTriggerManager.Instance.OnEntityDie -= UnitDeath;
        if (entity.partyDataPosition != -1)
        {
            lichEggControllers.Remove(this);
        }
    }

    /// <summary>
    /// Polls every 0.2 s for as long as the coroutine runs. Because a spawn resets the kill count,
    /// each full bar produces one summon.
    /// </summary>
    private IEnumerator SummonRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            if (buffController.TryGetBuff("LichPhylacterySelf", out var buff))
            {
                if (currentKills >= requiredKills)
                {
                    if (entity.partyDataPosition != -1)
                    {
                        SpawnLich();
                    }
                    else
                    {
                        SpawnEnemyLich();
                    }
                }
            }
        }   
    }

    private void UnitDeath(EntityController dyingEntity)
    {
        // Pet and skill deaths are ignored; every other death counts, whatever its team.
        if (dyingEntity.IsOfTag("pet") || dyingEntity.Type == EntityType.Skill)
            return;

        // The count stops at requiredKills, so the bar stays full until a spawn resets it.
        if (currentKills >= requiredKills)
            return;

        currentKills++;
        UpdateCastingBar();
    }

    private void UpdateCastingBar()
    {
        // For example, 9 of 15 kills gives 0.6 with a white bar, and 15 of 15 gives 1 with a green
        // bar.
        var value = (float)currentKills / (float)requiredKills;
        castingBar.SetValue(value);

        if (value >= 1f)
            castingBar.SetColor(Color.green);
        else
            castingBar.SetColor(Color.white);
    }

    private void LichDie(Health health)
    {
        // Rebuilds the list without the lich whose Health died, then spaces the remaining liches
        // evenly again.
        liches = liches.Where(lich => lich.LichHealth != health).ToList();
        UpdateLichPositions();
    }

    /// <summary>
    /// Lets a spawn be triggered from the Inspector's context menu without kills or the buff.
    /// </summary>
    [ContextMenu("Spawn Lich")]
    private void DebugSpawn()
    {
        if (entity.partyDataPosition != -1)
        {
            SpawnLich();
        }
        else
        {
            SpawnEnemyLich();
        }
    }

    private void SpawnLich()
    {
        currentKills = 0;
        UpdateCastingBar();
        
        var lich = Instantiate(lichPrefab, transform.position, Quaternion.identity);
        lich.Movement.SetTarget(followPoint);

        // Looks up the hero data paired with this egg's party position in the party list.
        HeroDataRework heroData = PartyController.Instance.PartyPairingList.Where(x => x.Item1 == entity.partyDataPosition).FirstOrDefault().Item2;
        lich.Entity.SetTeam(1, true);
        lich.Entity.DefinePartyDataPosition(entity.partyDataPosition);

        var attPlug = lich.GetComponent<AttributeController>();
        attPlug.CloneAttributes(heroData.GetComponent<AttributeController>());
        // Passes one less than the hero's level; for a level 5 hero SetLevel receives 4.
        attPlug.SetLevel(heroData.Level - 1);

        liches.Add(lich);
        // Subscribing to the lich's death lets it leave the ring when it dies.
        lich.LichHealth.OnDiedEvent += LichDie;
        UpdateLichPositions();
    }

    private void SpawnEnemyLich()
    {
        currentKills = 0;
        UpdateCastingBar();

        // Shadow enemies are not tracked or arranged in the ring.
        Instantiate(shadowEnemyPrefab, transform.position, Quaternion.identity);
    }

    private void UpdateLichPositions()
    {
        // With 3 liches the step is 120°, so offsets point at 0°, 120° and 240°. Normalizing
        // cancels the factor of 5, leaving length 0.75. With an empty list the loop body never
        // runs.
        var baseAngle = 360f / liches.Count;

        var currentAngle = 0f;
        for (int i = 0; i < liches.Count; i++)
        {
            currentAngle = baseAngle * i;

            float x = 5f * Mathf.Cos(currentAngle * Mathf.Deg2Rad);
            float y = 5f * Mathf.Sin(currentAngle * Mathf.Deg2Rad);

            liches[i].Movement.SetOffset((new Vector3(x, y)).normalized * lichOffsetDistance);
        }
    }
}
