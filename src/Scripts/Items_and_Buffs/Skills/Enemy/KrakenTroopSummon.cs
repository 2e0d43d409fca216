/*
 * Enemy skill that summons a group of troops around posSummon, mirrored along x when the king
 * stands at positive x. Each troop gets an optional spawn effect, and one second later the prefab
 * is instantiated and activated. The skill fails only when no king exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KrakenTroopSummon : BaseSkill
{
    [SerializeField] List<Vector2> troopPositions = new List<Vector2>();
    [SerializeField] Vector2 posSummon;
    [SerializeField] private FadeAndDie spawnEffect;
    [SerializeField] private Color overrideColor;
    [SerializeField] EntityController summonPrefab;
    
    public override bool TrySkill(out float cooldown)
    {
        // Left at -1 on every path.
        cooldown = -1;
        
        KingController hero = KingController.Instance;
        if (!hero) return false;

        var pos = hero.transform.position;
        var p = posSummon;
        if (pos.x > 0)
        {
            p.x = -p.x;
        }
        // Only posSummon's x is mirrored; the offsets are added unchanged. For example, posSummon
        // (5,2), king x 3 and offset (1,0) give a spawn at (-4,2).
        foreach (var pos_i in troopPositions)
        {
            StartCoroutine(SummonDelay(pos_i + p));
        }

        return true;
    }

    protected IEnumerator SummonDelay(Vector2 position)
    {
        if (spawnEffect)
        {
            var g = Instantiate(spawnEffect, position, Quaternion.identity);
            g.SetUp(overrideColor, false);
            g.Activate(1f, 1.5f);
        }

        // The summon waits one second whether or not a spawn effect was shown.
        yield return new WaitForSeconds(1f);
        Summon(position);
    }

    private void Summon(Vector2 position)
    {
        var e = Instantiate(summonPrefab, position, Quaternion.identity);
        e.gameObject.SetActive(true);
    }
}
