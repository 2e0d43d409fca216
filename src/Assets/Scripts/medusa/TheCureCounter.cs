/*
 * Watches this entity's CureProgress attribute, shows it on a counter buff and unlocks stages as
 * it passes thresholds. Start adds the "PlagueResearch" counter and, at level 2 or above, raises
 * the number of stages from 1 to 3. Each CureProgress change updates the counter and either plays
 * the research sound or, once a threshold is reached, unlocks the next stage and casts spreadCure.
 * After the last stage the handler unsubscribes and the counter buff is removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TheCureCounter : MonoBehaviour
{
    [SerializeField] private Sprite researchSprite;
    [SerializeField] private EffectBase researchAudio;
    [SerializeField] private BaseSkill spreadCure;
    /// <summary>
    /// Thresholds per stage, in order. Below level 2 only the first one, 10, is used. speechEffects
    /// and audioEffects need an entry for each stage reached.
    /// </summary>
    [SerializeField] private List<int> unlockLimits = new List<int> { 10, 15, 25 };
    [SerializeField] private GameObject unlockSkill;
    [SerializeField] private List<EffectBase> speechEffects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> audioEffects = new List<EffectBase>();
    int unlockIndex;

    int maxUnlockIndex = 1;

    private EntityController entityController;
    private AttributeController attributeController;
    private BuffController buffController;
    private GenericCounterBuff genericCounterRef;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void OnEnable()
    {
        attributeController.OnAttributeChange += ResearchChange;
    }


    private void OnDisable()
    {
        attributeController.OnAttributeChange -= ResearchChange;
    }

    private void Start()
    {
        genericCounterRef = new GenericCounterBuff(0, "PlagueResearch", researchSprite);
        buffController.ReceiveBuff(genericCounterRef, null);
        if (attributeController.GetLevel() >= 2)
        {
            maxUnlockIndex = 3;
        }
    }

    private void ResearchChange(string changingResearch)
    {
        if (unlockIndex >= maxUnlockIndex) return;
        if (changingResearch != "CureProgress") return;

        // The flat value is floored before comparing, so 9.7 counts as 9.
        int counterNumber = Mathf.FloorToInt(attributeController.GetAttribute("CureProgress").Flat);

        if (genericCounterRef != null)
        {
            genericCounterRef.SetValue(counterNumber);
        }

        // Example: at stage 1 a value of 14 is below 15, so only the research sound plays.
        if (counterNumber < unlockLimits[unlockIndex])
        {
            researchAudio.Activate(entityController, entityController);
            return;
        }

        // Each change unlocks at most one stage: a jump from 9 to 30 at stage 0 unlocks only that
        // stage, and stage 1 waits for the next change.
        unlockSkill.SetActive(true);
        speechEffects[unlockIndex].Activate(entityController, entityController);
        audioEffects[unlockIndex].Activate(entityController, entityController);
        unlockIndex++;

        spreadCure.TrySkill(out _);

        if (unlockIndex >= maxUnlockIndex)
        {
            // Removing the handler here stops further calls once every allowed stage is unlocked.
            attributeController.OnAttributeChange -= ResearchChange;
            buffController.RemoveBuff(genericCounterRef.Id);
        }
    }
}
