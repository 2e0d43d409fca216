/*
 * Spawns a copy of spawnedEntity at the king's position on the caster's team, then turns the
 * caster toward the king and plays its attack animation.
 */
using DG.Tweening;
using UnityEngine;

public class InvokeAtKingSkill : BaseSkill
{
    [SerializeField] private EntityController spawnedEntity;
    [SerializeField] private float cooldown = 1;

    private EntityController entity;
    private AttributeController attributeController;
    AttributeValue cooldownAttribute;
    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        cooldownAttribute = new AttributeValue(cooldown);
    }
    public override bool TrySkill(out float cooldown)
    {
        // Cooldown is set before the king check, so a failed attempt still reports it.
        cooldown = attributeController.CalculateCooldown(cooldownAttribute);

        KingController kingInstance = KingController.Instance;

        if (!kingInstance) return false;

        Vector3 kingPos = kingInstance.transform.position;
        EntityController currentUnity = Instantiate(spawnedEntity, kingPos, Quaternion.identity);
        currentUnity.LinkTeam(entity);
        // Activation is explicit, so the copy is live even if the prefab is stored inactive.
        currentUnity.gameObject.SetActive(true);

        graphicsContainer.LookAt(kingPos);
        graphicsContainer.AttackAnimation();

        return true;
    }

}
