/*
 * Fills a meter from each activation of baseSkill. Every activation below hitsToActivate adds one
 * cooldown-reduction step to cdrDruid and restarts a decay timer. Reaching the threshold starts a
 * timed active state that holds the full value, applies maxEffects to the owner and, from level 2,
 * applies partnerEffects to the owner or a party partner. The casting bar shows the meter while it
 * fills, turns red and drains while active, then resets to white.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class DruidWolfFerocity : MonoBehaviour
{
    [SerializeField] private BaseSkill baseSkill;
    [SerializeField] private float cdrFull = -1;
    [SerializeField] private int hitsToActivate = 5;
    [SerializeField] private float decayDelay = 3.0f;
    [SerializeField] private float maxDuration = 6;
    [SerializeField] private bool selfTarget;
    
    [SerializeField] private List<EffectBase> partnerEffects = new();
    [SerializeField] private List<EffectBase> maxEffects = new();

    private int counter;
    private float cdrStep;
    private bool isActive;
    private int partner = -1;
    
    private EntityController entityController;
    private AttributeController attributeController;
    private CastingBar castingBar;

    private Coroutine decayRef;
    
    private void Awake()
    {
        // This is each hit's share of the full value. With cdrFull -1 and 5 hits a step is -0.2,
        // so four hits stack to -0.8 before activation sets -1.
        cdrStep = cdrFull / hitsToActivate;
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
        // Position 1 pairs with 3, and any other position pairs with 1. A position of -1 leaves
        // partner at -1, so BuffPartner is never called.
        var myPos = entityController.GetPartyDataPosition();
        if (myPos == -1) return;
        partner = myPos == 1 ? 3 : 1;
    }

    private void OnDestroy()
    {
        // Resetting the bar and the attribute keeps the bonus from outliving the component.
        castingBar.SetValue(0.0f);
        castingBar.SetColor(Color.white);
        attributeController.SetAttribute("cdrDruid", new AttributeValue(0, 0));
    }

    private void OnEnable()
    {
        baseSkill.OnSkillActivated += IncreaseMeter;
    }
    private void OnDisable()
    {
        baseSkill.OnSkillActivated -= IncreaseMeter;
    }

    private void UpdateMeter()
    {
        castingBar.SetValue(counter * 1.0f / hitsToActivate);
    }

    private void IncreaseMeter()
    {
        // Hits during the active state are ignored, and ActivationTimer resets the counter.
        if (isActive) return;
        // Cancelling the pending decay makes each hit restart the decayDelay grace period.
        if (decayRef != null) 
        {
            StopCoroutine(decayRef);
        }
        counter++;
        if (counter >= hitsToActivate)
        {
            Activation();
        }
        else
        {
            UpdateMeter();
            attributeController.AddAttributeValue("cdrDruid", new AttributeValue(cdrStep, 0));
            decayRef = StartCoroutine(Decayer());
        }
    }

    private IEnumerator Decayer()
    {
        yield return new WaitForSeconds(decayDelay);
        // After decayDelay without hits, one step is removed per second until the counter is
        // empty, which undoes the matching adds.
        while (counter > 0)
        {
            yield return new WaitForSeconds(1);
            attributeController.RemoveAttributeValue("cdrDruid", new AttributeValue(cdrStep, 0));
            counter--;
            UpdateMeter();
        }
    }

    private void Activation()
    {
        isActive = true;
        UpdateMeter();
        castingBar.SetColor(Color.red);
        // The value is set rather than added, so the stacked steps are replaced by exactly
        // cdrFull.
        attributeController.SetAttribute("cdrDruid", new AttributeValue(cdrFull, 0));
        foreach (var effect in maxEffects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(entityController, entityController, gameObject);
        }

        StartCoroutine(ActivationTimer());

        // Below level 2 only the maxEffects apply.
        if (attributeController.GetLevel() < 2) return;

        if (selfTarget)
        {
            partnerEffects.ForEach(x =>
            {
                x.LoadAttributes(attributeController);
                x.Activate(entityController, entityController, gameObject);
            });
            return;
        }

        if (partner != -1)
        {
            BuffPartner();
        }
    }

    private IEnumerator ActivationTimer()
    {
        var time = maxDuration;
        // Counting down each frame makes the bar drain from full to empty over maxDuration.
        while (time > 0)
        {
            time -= Time.deltaTime;
            castingBar.SetValue(time / maxDuration);
            yield return null;
        }
        isActive = false;
        counter = 0;
        attributeController.SetAttribute("cdrDruid", new AttributeValue(0, 0));
        UpdateMeter();
        castingBar.SetColor(Color.white);
    }

    private void BuffPartner()
    {
        // Finds the party entry whose first item equals the partner position and uses its third
        // item as the target. The call ends if there is no match or the entity is gone.
        var partnerEntity =
            PartyController.Instance.PartyPairingList.Where(a => a.Item1 == partner).ToList();
        if (partnerEntity.IsEmpty()) return;
        var foundEntity = partnerEntity[0].Item3;
        if (!foundEntity) return;
        foreach (var effect in partnerEffects)
        {
            effect.LoadAttributes(attributeController);
            effect.Activate(foundEntity, entityController, gameObject);
        }
    }
}
