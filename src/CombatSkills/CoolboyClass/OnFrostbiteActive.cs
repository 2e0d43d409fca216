/*
 * Runs effects and a follow-up skill when the static FrostbiteBuff events report an entity
 * receiving frostbite or freezing, depending on onGetBuff.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnFrostbiteActive : MonoBehaviour
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private BaseSkill nextSkill;
    [SerializeField] private bool onGetBuff;
    [SerializeField] private bool targetAlliesInstead;

    EntityController entityController;
    AttributeController attributeController;

    private void Awake()
    {
        entityController =    gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnEnable()
    {
        // OnDisable uses the same onGetBuff value to pick which event to leave, so the flag must
        // not change while the component is enabled.
        if (onGetBuff)
            FrostbiteBuff.OnEntityGetDebuff += CastSkill;
        else
            FrostbiteBuff.OnEntityFreeze += CastSkill;
    }

    private void OnDisable()
    {
        if (onGetBuff)
            FrostbiteBuff.OnEntityGetDebuff -= CastSkill;
        else
            FrostbiteBuff.OnEntityFreeze -= CastSkill;
    }

    void CastSkill(EntityController targetEntity)
    {
        // By default only entities of another team pass; targetAlliesInstead inverts this, so only
        // same-team entities pass.
        if ((entityController.Team == targetEntity.Team) != targetAlliesInstead)
            return;

        // Attributes are reloaded on every trigger so the effects use current stats.
        effects.ForEach(x => x.LoadAttributes(attributeController));
        effects.ForEach(x => x.Activate(targetEntity, entityController, gameObject));

        nextSkill?.TrySkill(out float _);
    }
}
