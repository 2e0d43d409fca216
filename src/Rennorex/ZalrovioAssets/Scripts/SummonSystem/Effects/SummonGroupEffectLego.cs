/*
 * Keeps one summoned entity per prefab slot. Each activation fully heals a living summon or spawns
 * a new one into an empty slot. Awake caches the host's entity, attribute and graphics components.
 * A new summon copies the host's team, level and party position and is rooted, disarmed and hidden
 * for a short random delay behind a fading spawn marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonGroupEffectLego : EffectBase
{
    [SerializeField] private List<EntityController> entitiesToSpawn = new();
    [SerializeField] private List<EntityController> armyRef = new();

    [SerializeField] private FadeAndDie spawnPrefab;

    private EntityController entityController;
    private AttributeController attributeController;
    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        // The serialized list is rebuilt so armyRef[i] always pairs with entitiesToSpawn[i], and
        // every slot starts empty.
        armyRef.Clear();
        foreach (var _ in entitiesToSpawn)
        {
            armyRef.Add(null);
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        for (int i = 0; i < armyRef.Count; i++)
        {
            // A destroyed summon tests false under Unity's object check, so its slot gets a new
            // spawn instead of a heal.
            if (armyRef[i])
            {
                HealSummon(armyRef[i]);
                continue;
            }
            // The spawn point is the host position plus a random offset within radius 2, clamped
            // to the screen by the spawner.
            Vector2 summonPosition = CombatSpawner.Instance.ClampToScreen((Vector2)transform.position +
                Random.insideUnitCircle * 2);
            SummonDelay(i, summonPosition);
        }
    }

    private void SummonDelay(int index, Vector2 summonPosition)
    {
        FadeAndDie fadeAndDie = Instantiate(spawnPrefab, summonPosition, Quaternion.identity);
        fadeAndDie.SetUp(graphicsContainer.MainColor);
        fadeAndDie.Activate(.5f, 1);

        // Random.value lies in 0 to 1, so the delay falls between 0.5 and 0.7 seconds. All three
        // buffs share it, so they end together.
        float delayTime = .5f + Random.value * .2f;
        EntityController entity = Instantiate(entitiesToSpawn[index], summonPosition, Quaternion.identity, null);
        entity.gameObject.SetActive(true);
        entity.Team = entityController.Team;
        entity.GetComponent<AttributeController>().SetLevel(attributeController.GetLevel());
        entity.DefinePartyDataPosition(entityController.GetPartyDataPosition());

        BuffController entityBuffController = entity.GetComponent<BuffController>();
        entityBuffController.ReceiveBuff(new RootBuff() { Duration = delayTime, HardStop = true }, entityController);
        entityBuffController.ReceiveBuff(new DisarmBuff() { Duration = delayTime }, entityController);
        entityBuffController.ReceiveBuff(new HideBuff() { Duration = delayTime }, entityController);

        armyRef[index] = entity;
    }

    private void HealSummon(EntityController summonEntity)
    {
        if (!summonEntity.TryGetComponent(out Health summonHealth))
        {
            return;
        }
        // The heal amount equals the maximum health, which is enough to refill from any current
        // value.
        summonHealth.TakeHeal(new(summonHealth.GetMax(), null));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
