/*
 * Finds the closest unit within range through TargetSelectionHelper and spawns a copy of
 * spawnedEntity on the caster's team, either at that unit or at full range along the line toward
 * it.
 */
using DG.Tweening;
using UnityEngine;

public class InvokeAtTargetSkill : BaseSkill
{
    [SerializeField] private bool invokeAtMaxRange;
    [SerializeField] private EntityController spawnedEntity;
    [SerializeField] private float cooldown = 1;
    [SerializeField] private float range = 10;
    [SerializeField] private bool showAttackAnim = true;

    private EntityController entity;

    private GraphicsContainer graphicsContainer;
    AttributeValue cooldownAttribute;
    AttributeController attributeController;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();

        cooldownAttribute = new AttributeValue(cooldown);
    }
    public override bool TrySkill(out float cooldown)
    {
        // Cooldown is computed first, so it is reported even when no unit is found.
        cooldown = attributeController.CalculateCooldown(cooldownAttribute);

        if (!TargetSelectionHelper.GetClosestUnitInRadius(transform.position, range, out EntityController result, entity.Team))
        {
            return false;
        }

        Vector3 targetPos = result.transform.position;

        //invoke entity at the exact max range, in the direction of the target
        if (invokeAtMaxRange)
        {
            // Ray normalizes its direction, so GetPoint(range) lies exactly range units from the
            // caster: caster at the origin, target at (3,0,0) and range 10 give (10,0,0), past the
            // target.
            Ray ray = new(transform.position, targetPos - transform.position);
            Vector3 point = ray.GetPoint(range);
            targetPos = point;
        }

        EntityController currentUnity = Instantiate(spawnedEntity, targetPos, Quaternion.identity);
        currentUnity.LinkTeam(entity);
        currentUnity.gameObject.SetActive(true);

        // The caster faces the found unit, not the spawn point.
        graphicsContainer.LookAt(result.transform.position);

        if (showAttackAnim)
        {
            graphicsContainer.AttackAnimation();
        }

        return true;
    }

}
