/*
 * Raises shadows of fallen units. Whenever an entity other than this one and not on Team1 dies, it
 * finds a replacement prefab from the dead unit's tags. After a delay it spawns that prefab at the
 * death spot on Team2 as an enemy tagged pet and applies the effect list to it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ShadowRessurection : MonoBehaviour
{
    [SerializeField] List<EffectBase> effects = new List<EffectBase>();
    private float resDelay = 12f;

    private EntityController entity;
    private AttributeController attributeController;
    private bool started;

    List<EntityController> stageNanas = new List<EntityController>();

    void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    void Start()
    {
        // The hardest difficulty shortens the base delay from 12 to 9 seconds, once, before
        // CalculateCooldown scaling.
        if(DifficultyManager.Instance.Difficulty == 2)
            resDelay -= 3f;
        stageNanas = CombatManager.GetInstance().GetStageNanas();
        started = true;
        DeathTriggerManager.Instance.OnEntityDie += OnEntityDeath;
    }

    private void OnEnable()
    {
        if (started) DeathTriggerManager.Instance.OnEntityDie += OnEntityDeath;
    }

    private void OnDisable()
    {
        DeathTriggerManager.Instance.OnEntityDie -= OnEntityDeath;
    }

    private void OnEntityDeath(EntityController dyingEntity)
    {
        if (dyingEntity == entity)
            return;

        if (dyingEntity.Team == (int)Constants.Layer.Team1)
            return;

        var shadowRef = GetToRevive(dyingEntity.Tags);

        if (shadowRef == null)
            return;

        var pos = dyingEntity.transform.position;
        StartCoroutine(ReviveRoutine(shadowRef, pos));
    }

    /// <summary>
    /// Tags are tried in order. For each tag, a matching stage nana wins over a hero whose ID
    /// equals the tag, and for a hero its ShadowHeroPrefab is returned. Returns null when no tag
    /// matches.
    /// </summary>
    EntityController GetToRevive(List<string> tags)
    {
        foreach (var t in tags)
        {
            foreach (var n in stageNanas)
            {
                if (n.IsOfTag(t))
                    return n;
            }

            var hr = HeroDataManager.Instance.GetHeroByID(t);
            if (hr)
                return hr.ShadowHeroPrefab.GetComponent<EntityController>();
        }

        return null;
    }

    IEnumerator ReviveRoutine(EntityController revived, Vector3 position)
    {        
        // Each death gets its own coroutine, so several revives can be pending at once.
        yield return new WaitForSeconds(attributeController.CalculateCooldown(resDelay));

        var star = Instantiate(revived, position, Quaternion.identity);
        star.Tags.Add("pet");
        star.SetTeam((int)Constants.Layer.Team2, true);
        star.DefinePartyDataPosition();

        CombatSpawner.Instance.AddEnemy(star);

        foreach (var e in effects)
        {
            e.Activate(star, entity);
        }
    }
}
