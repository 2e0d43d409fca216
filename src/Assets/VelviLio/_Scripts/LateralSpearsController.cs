/*
 * Skill that fires spears across the screen from spearPositions. Each cast places a warning marker
 * at every screen-clamped position, waits fireDelay, fires a shot from each position and then
 * mirrors the side for the next cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LateralSpearsController : BaseSkill
{
    [SerializeField] private List<Vector3> spearPositions = new() { new(-12, 3), new(-12, -3) };
    [SerializeField] private FadeAndDie spearMarkerRef;
    [SerializeField] private SmartShootEffect smartShootEffect;
    private float fireDelay = 2;

    bool flip;

    /// <summary>
    /// Clamped positions are drawn first, then the raw positions in yellow, to show how clamping
    /// moves them.
    /// </summary>
    private void OnDrawGizmos()
    {
        spearPositions.ForEach(x => Gizmos.DrawWireSphere(CombatSpawner.ClampToScreenStatic(x), 1));
        Gizmos.color = Color.yellow;
        spearPositions.ForEach(x => Gizmos.DrawWireSphere(x, 1));
    }

    IEnumerator ShootCoroutine()
    {
        foreach (var pos in spearPositions)
        {
            Vector3 adjustedPos = pos;
            // Mirroring x turns the default (-12, 3) into (12, 3); markers then sit one unit
            // toward the centre, and shots travel left instead of right.
            if (flip)
            {
                adjustedPos.x *= -1;
            }
            var marker = Instantiate(spearMarkerRef, CombatSpawner.ClampToScreenStatic(adjustedPos) + (flip ? Vector2.left : Vector2.right), Quaternion.identity, null);
            marker.gameObject.SetActive(true);
            marker.Activate(fireDelay, fireDelay + 0.5f);
        }

        yield return new WaitForSeconds(fireDelay);

        spearPositions.ForEach(x => 
        { 
            Vector3 adjustedPos = x;
            if (flip)
            {
                adjustedPos.x *= -1;
            }

            smartShootEffect.ActivateDirect(adjustedPos, adjustedPos + (flip ? Vector3.left : Vector3.right)); 
        });

        // The side flips only after the shots fire, so a cast started during the wait uses the
        // same side.
        flip = !flip;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;

        StartCoroutine(ShootCoroutine());

        return true;
    }
}
