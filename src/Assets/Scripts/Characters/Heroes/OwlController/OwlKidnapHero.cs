/*
 * The owl's kidnap ability. Activate gathers the units that TargetSelectionHelper selects for this
 * entity's team within radius and picks a random one tagged hero but not king. That hero is sealed
 * in an egg spawned at a random point within the spawner's offset. If there is no such hero, the
 * effects go to the king, when a king exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OwlKidnapHero : MonoBehaviour
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] private OwlKidnapEgg kidnapEggRef;

    private float radius = 3f;

    private EntityController entityController;
    private AttributeController attributeController;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    //need to target a hero
    //if no heroes are found, target the king
    public void Activate()
    {
        if(!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, radius, out List<EntityController> units,
                                                        entityController.Team))
        {
            TargetIsKing();
            return;
        }

        // If the filtered pick yields no live object, the king is targeted instead.
        EntityController heroToKidnap = units.Where(x => x.IsOfTag("hero")).Where(x => !x.IsOfTag("king")).Random();
        if (heroToKidnap)
        {
            TargetIsHero(heroToKidnap);
        }
        else
        {
            TargetIsKing();
        }
    }

    private void TargetIsHero(EntityController kidnappedHero)
    {
        var spawnOffset = CombatSpawner.Instance.SpawnOffset;

        // Each axis is drawn between the offset and its negation, so an offset of (8, 4) gives x
        // in [-8, 8] and y in [-4, 4].
        Vector3 spawnPos = new Vector3(Random.Range(spawnOffset.x, -spawnOffset.x), Random.Range(spawnOffset.y, -spawnOffset.y));
         var kidnapEggInstance = Instantiate(kidnapEggRef, spawnPos, Quaternion.identity);
        kidnapEggInstance.gameObject.SetActive(true);
        // Activating the egg before SetHero lets its Awake cache its health and entity first.
        kidnapEggInstance.SetHero(kidnappedHero);
    }

    private void TargetIsKing()
    {
        if (!KingController.Instance)
        {
            return;
        }
        EntityController kingEntity = KingController.Instance.GetComponent<EntityController>();

        //Activate effects
        effects.ForEach(x =>
        {
            x.LoadAttributes(attributeController);
        });

        effects.ForEach(x =>
        {
            x.Activate(kingEntity, entityController, this.gameObject);
        });
    }
}
