/*
 * Summons at one corner drawn at random from a serialized list. The corner's X and Y map to plus
 * or minus the spawner's offset. Up to half a unit of random noise is added on each axis. The
 * point is clamped to the screen, and the inherited delayed summon runs there.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonCornersSkill : SummonSkill
{
    [SerializeField]
    private List<Corner> corners = new List<Corner>();

    protected override void SummonBehaviour()
    {
        var randomCorner = corners[Random.Range(0, corners.Count)];

        var offset = CombatSpawner.Instance.SpawnOffset;

        // Left and Right give -offset.x and offset.x, and any other value gives 0 (center). The Y
        // switch below maps the same way.
        var x = randomCorner.X switch {
            SpawnX.Left => -offset.x,
            SpawnX.Right => offset.x,
            _ => 0f
        };

        var y = randomCorner.Y switch {
            SpawnY.Top => offset.y,
            SpawnY.Bot => -offset.y,
            _ => 0f
        };

        // The count rises now, before the delayed spawn, so the base cap check already counts this
        // summon.
        SummonActive++;

        var rndNoise = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));

        var spawnPoint = CombatSpawner.Instance.ClampToScreen(new Vector2(x, y) + rndNoise);

        StartCoroutine(SummonDelay(spawnPoint));
    }
}
