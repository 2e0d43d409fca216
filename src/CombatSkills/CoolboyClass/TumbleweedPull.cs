/*
 * Every 0.2 seconds, for the life of the object, applies the effect list to each live
 * tumbleweed-tagged entity within 30 units, with this entity as owner and this object as
 * activator.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public class TumbleweedPull : MonoBehaviour
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    private EntityController entity;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
    }

    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(.2f);
            var any = TargetSelectionHelper.GetAllEntitiesInRadius(transform.position, 30f, out var foundTargets);

            if (any)
            {
                // The null check keeps destroyed entities from reaching IsOfTag.
                foundTargets = foundTargets.Where(x => x && x.IsOfTag("tumbleweed")).ToList();

                foreach (var foundTarget in foundTargets)
                    effects.ForEach(x => x.Activate(foundTarget, entity, gameObject));
            }
        }
    }
}
