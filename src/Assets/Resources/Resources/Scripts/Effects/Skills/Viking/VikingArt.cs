/*
 * Turns a nearby boulder into a statue after a two-second channel. Once a second it looks within
 * radius 2 for the closest boulder-tagged skill or projectile that is not fragile, perfect or
 * grabbed. It then fills the casting bar over two seconds, casts nextSkill, swaps the boulder's
 * sprite and marks it perfect.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VikingArt : MonoBehaviour
{
    [SerializeField]
    private Sprite statueSprite;
    [SerializeField]
    private BaseSkill nextSkill;

    private CastingBar castingBar;

    private void Awake()
    {
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
    }

    private IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            // TryFind is yielded, so the next one-second wait starts only after any channel has
            // finished.
            yield return TryFind();
        }
    }

    private IEnumerator TryFind()
    {
        if (!TargetSelectionHelper.GetAllEntitiesInRadius(transform.position, 2, out var targets)) yield break;

        var boulder = targets.Where(x => (x.Type == EntityType.Skill || x.Type == EntityType.Projectile) && x.IsOfTag("boulder"))
            .Select(x => x.GetComponent<CyclopsBoulderController>()).Where(x => !x.IsFragile).Where(x => !x.IsPerfect)
            .Where(x => !x.IsGrabbed).OrderBy(x => Vector2.Distance(x.transform.position, transform.position)).FirstOrDefault();

        if (!boulder) yield break;

        var time = Time.time + 2;

        while (Time.time < time)
        {
            // The channel cancels and the bar resets if the boulder is destroyed, grabbed or made
            // perfect meanwhile.
            if (!boulder || boulder.IsGrabbed || boulder.IsPerfect)
            {
                castingBar.SetValue(0);
                yield break;
            }

            // The bar fills from 0 to 1 over two seconds; for example, 0.5 seconds left gives 1 -
            // 0.5 / 2 = 0.75.
            castingBar.SetValue(1 - (time - Time.time) / 2);
            yield return null;
        }

        nextSkill?.TrySkill(out _);

        boulder.SpriteRenderer.sprite = statueSprite;
        // Marking the boulder perfect excludes it from later searches.
        boulder.IsPerfect = true;

        castingBar.SetValue(0);
    }
}
