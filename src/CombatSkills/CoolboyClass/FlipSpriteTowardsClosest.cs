/*
 * Turns the sprite toward the closest unit the target helper finds within 30 units, once at Start
 * and every frame when update is set.
 */
using UnityEngine;

[RequireComponent(typeof(EntityController))]
public class FlipSpriteTowardsClosest : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private bool update;
    private EntityController entityController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    void Start()
    {
        TurnTowards();
    }

    private void Update()
    {
        if(update)
            TurnTowards();
    }

    void TurnTowards()
    {
        if (!TargetSelectionHelper.GetClosestUnitInRadius(transform.position, 30f, out EntityController foundEntity, entityController.Team))
            return;

        var diff = foundEntity.transform.position.x - transform.position.x;
        // A target to the left flips the sprite: self at x 2 and target at x -1 gives -3, so it
        // flips. With nothing found, the flip stays as it was.
        spriteRenderer.flipX = diff < 0;
    }
}
