/*
 * Effect that marks a target with a tentacle smack and, after a delay, teleports the owner along
 * the line toward that target. Activate starts the smack and runs TeleportAfter on the owner.
 * LoadAttributes sets the wait from CalculateCooldown. ForceUse replaces a pending teleport with
 * one that lands exactly on a given point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class QuickCutEffect : EffectBase
{
    [SerializeField]
    private float delay = 3;

    [SerializeField]
    private List<string> scales = new List<string>() {"cdr"};

    [SerializeField]
    private float range = 4;

    [SerializeField]
    private TentacleSmack tentacleSmackRef;

    /// <summary>
    /// The wait used by TeleportAfter; it stays 3 until LoadAttributes runs.
    /// </summary>
    private float realDelay = 3;
    private Coroutine routineRef;
    private SkillController skillControllerRef;
    private EntityController ownerRef;
    private TentacleSmack smackRef;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !owner)
            return;

        tentacleSmackRef.Activate(target, delay);

        Vector2 dir = target.transform.position - owner.transform.position;
        // Stored so ForceUse can stop this teleport before starting its own.
        routineRef = owner.StartCoroutine(TeleportAfter(owner, dir));
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        realDelay = attributeController.CalculateCooldown(delay, scales);
    }
    private IEnumerator TeleportAfter(EntityController owner, Vector2 direction, float distance = -1)
    {
        yield return new WaitForSeconds(realDelay);

        if (!owner)
            yield break;

        Ray2D ray = new Ray2D(owner.transform.position, direction);
        // Ray2D normalizes the direction, so the owner moves range units from where it stands
        // after the wait. From (0,0) toward a target at (2,0) with range 4, it lands at (4,0)
        // before the screen clamp. A distance of -1 means use range.
        Vector2 pos = ray.GetPoint(distance == -1 ? range : distance);

        pos = CombatSpawner.Instance.ClampToScreen(pos);
        owner.transform.position = pos;
    }

    public void ForceUse(Vector3 finalPoint, EntityController owner)
    {
        tentacleSmackRef?.Abort();
        
        Vector2 dir = finalPoint - owner.transform.position;
        float distance = Vector3.Distance(finalPoint, owner.transform.position);

        if(routineRef != null)
            owner.StopCoroutine(routineRef);
        
        tentacleSmackRef.DrawSmack(finalPoint, distance);
        // Passing the exact distance lands the owner on finalPoint, subject to the screen clamp;
        // from (0,5) to (0,1.2) the distance is 3.8.
        owner.StartCoroutine(TeleportAfter(owner, dir, distance));
    }
}
