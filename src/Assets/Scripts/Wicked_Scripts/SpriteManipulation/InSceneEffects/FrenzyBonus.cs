/*
 * Kill-streak bonus shared by every FrenzyBonus through static state. The first instance to wake
 * becomes the controller: it owns the meter, listens for deaths and runs the decay timer, while
 * each instance holds one damage and move-speed stack per score point. Deaths of other teams raise
 * the shared score and add a stack to every listed instance; after 8 seconds without one, the
 * score falls by one every 1.5 seconds, removing a stack each time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrenzyBonus : MonoBehaviour
{
    [SerializeField] private AttributeValue damage;
    [SerializeField] private AttributeValue mvSpeed;
    [SerializeField] private FrenzyMeter frenzyMeterPrefab;

    [SerializeField]private int maxScore = 5;

    private Coroutine decayerRef;
    private FrenzyMeter frenzyMeter;
    private EntityController entity;
    private AttributeController attributeController;
    private static List<FrenzyBonus> frenzies = new List<FrenzyBonus>();
    private static int score;
    private static FrenzyBonus controllingInstance;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        // Each loop adds 0.5 flat damage per stack.
        damage.Flat += MapGlobalInfo.currentLoop * 0.5f;
        // Runs before the controller check, so every instance, including late ones, is listed and
        // catches up to the current score.
        Setup();
        if (controllingInstance)
        {
            return;
        }
        score = 0;

        controllingInstance = this;

        entity = gameObject.GetComponentPlugged<EntityController>();
        DeathTriggerManager.Instance.OnEntityDie += EnemyDies;
        CreateMeter();
    }

    private void EnemyDies(EntityController enemyEntity)
    {
        if (enemyEntity.Team == entity.Team)
        {
            return;
        }

        if (decayerRef != null)
        {
            StopCoroutine(decayerRef);
        }

        decayerRef = StartCoroutine(Decayer());
        // The check passes up to score equal to maxScore, so with 5 the score peaks at 6; the
        // decay timer has already restarted either way.
        if (score > maxScore)
        {
            return;
        }

        score++;
        frenzyMeter.SetScore(score);

        foreach (FrenzyBonus bonus in frenzies)
        {
            bonus.IncreaseMeter();
        }
    }

    private IEnumerator Decayer()
    {
        yield return new WaitForSeconds(8f);
        while (score > 0)
        {
            score--;
            frenzyMeter.SetScore(score);

            foreach (FrenzyBonus bonus in frenzies)
            {
                bonus.DecreaseMeter();
            }
            yield return new WaitForSeconds(1.5f);
        }
    }
    private void CreateMeter()
    {
        frenzyMeter = Instantiate(frenzyMeterPrefab);
        frenzyMeter.SetScore(0);
    }
    private void Setup()
    {
        frenzies.Add(this);
        for (int i = 0; i < score; i++)
        {
            IncreaseMeter();
        }
    }
    private void IncreaseMeter()
    {
        attributeController.AddAttributeValue("ad", damage);
        attributeController.AddAttributeValue("mSpeed", mvSpeed);
    }
    private void DecreaseMeter()
    {
        attributeController.RemoveAttributeValue("ad", damage);
        attributeController.RemoveAttributeValue("mSpeed", mvSpeed);
    }

    private void OnDisable()
    {
        // Removed first, so a controller's teardown strips score stacks only from the instances
        // still listed.
        frenzies.Remove(this);
        if (controllingInstance != this)
        {
            return;
        }

        if (decayerRef != null)
        {
            StopCoroutine(decayerRef);
            decayerRef = null;
        }

        foreach (FrenzyBonus bonus in frenzies)
        {
            for (int i = 0; i < score; i++)
            {
                bonus.DecreaseMeter();
            }
        }

        score = 0;
        DeathTriggerManager.Instance.OnEntityDie -= EnemyDies;
        if (frenzyMeter != null)
        {
            Destroy(frenzyMeter.gameObject);
        }
        // The next FrenzyBonus to run Awake becomes the controller.
        controllingInstance = null;
    }
}
