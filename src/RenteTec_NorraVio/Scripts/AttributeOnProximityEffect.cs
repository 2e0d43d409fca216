using System.Collections.Generic;
using UnityEngine;
using Data;
using UnityEngine.Events;
using Random = UnityEngine.Random;

/// <summary>
/// A pretty complex class, it will give attribute buffs towards units that happen to be near, with a linear gradient.
/// So a unit full on point blank, 1-f close to max distance and 0 close to min distance.
/// The unit the parent is attached to will be the center point of this radius, only if you change "Affect Owner" to
/// be true it will make it the target of the buff, if false the target receives it.
/// </summary>
public class AttributeOnProximityEffect : EffectBase
{
    [SerializeField] private string buffId = "proximity_";
    [SerializeField] private float buffDuration = 0.5f;
    [SerializeField] private float minRange = 6f;
    /// <summary>
    /// minRange is the far edge and maxRange the near one, so minRange should be the larger value.
    /// </summary>
    [SerializeField] private float maxRange = 2f;
    [SerializeField] private bool affectOwner = true;
    
    [SerializeField] private Sprite buffSprite;
    [SerializeField] private string attributeKey = "ChangeMe!";
    // Attributes with current range
    [SerializeField] private AttributeValue attributesBase = new AttributeValue();
    // Attributes with max range
    [SerializeField] private AttributeValue attributesMax = new AttributeValue();

    [SerializeField] private AoEEffect aoEEffect;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(!target || !owner)
            return;
        float distance = Vector3.Distance(target.transform.position, owner.transform.position);
        
        //We always finish on one so that we can have consistency on the attributes. 
        //This way if an owner spawns a target on his attack distance the attributes will be the same as the max range.
        float af = distance <= maxRange ? 1f :
            distance >= minRange ? 0f : 1 - (distance - maxRange) / (minRange - maxRange);
        
        // With maxRange 2 and minRange 6, a distance of 4 gives af = 1 - 2/4 = 0.5, so the buff is
        // attributesBase plus half of attributesMax. If both ranges are equal, the middle branch
        // is never reached.
        var attributeValue = new AttributeValue(attributesBase);
        attributeValue += attributesMax * af;
        // affectOwner picks the owner as the centre and receiver, otherwise the target.
        var receiver = affectOwner ? owner : target;
        
        //For the sake of consistency we are going to use aoeEffects to acquire all the targets.
        //In the destinatination we have the option to make requirements so only certain entities get the buff. Like only heroes.
        var targets = new List<EntityController>(){ receiver };
        if (aoEEffect) 
        {
            // The AoE targets replace the single receiver and are gathered around it, so the AoE's
            // own requirements filter who gets the buff.
            targets = aoEEffect.GetTargets(receiver, owner, activator);
        }
        foreach (var entity in targets)
        {
            if(entity.TryGetComponent(out BuffController buffController))
            {
                // A buff with the same id is updated in place and its duration refreshed instead
                // of adding a second one.
                if(buffController.TryGetBuff(buffId, out var buff))
                {
                    // Any buff stored under buffId is expected to be a GenericAttributeBuff.
                    var attributeBuff = buff as GenericAttributeBuff;
                    attributeBuff.ChangeAttribute(attributeValue);
                    attributeBuff.RefreshDuration();
                }
                else
                {
                    buffController.ReceiveBuff(
                    new GenericAttributeBuff()
                    {
                        Id = buffId, AttributeKey = attributeKey, AttributeValue = attributeValue,
                        Duration = buffDuration, Sprite = buffSprite,
                    }, owner);
                }
            }
        }
    }

    /// <summary>
    /// Nothing is loaded; all values come from the serialized fields.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
       
    }
}
