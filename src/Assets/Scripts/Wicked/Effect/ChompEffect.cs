/*
 * Applies root, disarm and hide buffs from the owner to a target for a set duration, then moves
 * the target to a random point near this effect. The target is held in a field so it is still
 * released if this object is destroyed before the timer ends.
 */
using System.Collections;
using UnityEngine;

public class ChompEffect : EffectBase
{
    [SerializeField] private float duration = 3;

    private EntityController chompedEntity;
    private Coroutine endChompRoutine;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner)
        {
            return;
        }

        var buffController = target.GetComponent<BuffController>();

        // All three buffs share the same duration as the release timer, so the target reappears as
        // the buffs end.
        buffController.ReceiveBuff(new RootBuff { Duration = duration }, owner);

        buffController.ReceiveBuff(new DisarmBuff { Duration = duration }, owner);

        buffController.ReceiveBuff(new HideBuff { Duration = duration }, owner);

        chompedEntity = target;
        endChompRoutine = StartCoroutine(EndChompRoutine());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    private void EndChomp()
    {
        if (!chompedEntity)
        {
            return;
        }

        // The offset is up to 2 units from this effect's own position, not from where the target
        // was. Clearing the field makes any later call do nothing.
        chompedEntity.transform.position = CombatSpawner.Instance.ClampToScreen((Vector2)transform.position + (Random.insideUnitCircle * 2));
        chompedEntity = null;
    }

    private IEnumerator EndChompRoutine()
    {
        yield return new WaitForSeconds(duration);
        EndChomp();
    }

    /// <summary>
    /// The pending timer is stopped so the release cannot run twice, then the release happens
    /// immediately.
    /// </summary>
    private void OnDestroy()
    {
        if (endChompRoutine != null)
        {
            StopCoroutine(endChompRoutine);
        }
        EndChomp();
    }
}
