/*
 * Gives an entity its combat bonuses depending on its team. Entities on team 1 receive synergies
 * and party items one frame after start. Other entities that are not bosses copy attributes from
 * the combat spawner in Awake. The flags choose which team-1 grants run, and partyItemsScale
 * scales both the party items and the copied attributes.
 */
using UnityEngine;
using Synergies;

public class SynergyItemGetter : MonoBehaviour
{
    [SerializeField] private bool getSynergy = true;
    [SerializeField] private bool getPartyItems = true;
    [SerializeField] private float partyItemsScale = 1;

    private EntityController entity;
    private AttributeController attributeController;

    private void Awake()
    {
        entity = GetComponent<EntityController>();
        // Team 1 and boss entities return here, so attributeController stays null for them and
        // EnemyLoad must not run on this path.
        if (entity.Team == 1 || entity.IsOfTag("boss"))
            return;
        
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        EnemyLoad();
    }

    private System.Collections.IEnumerator Start()
    {
        if (entity.Team == 1)
        {
            // Yields one frame, so the grants land after every Start call of the spawn frame has
            // run.
            yield return null;
            if (getSynergy)
            {
                SynergyManager.GetInstance().ReceiveSynergies(entity);
            }

            if (getPartyItems)
            {
                ItemManager.Instance.ReceivePartyItems(entity, partyItemsScale);
            }
        }
    }


    private void EnemyLoad()
    {
        if (!CombatSpawner.Instance) return;
        // The argument is whether this entity is tagged hero or pet; when the spawner returns no
        // controller, nothing is added.
        var polledAttr = CombatSpawner.Instance.GetAttributeController(entity.IsOfTag("hero") || entity.IsOfTag("pet"));

        if (polledAttr)
        {
            attributeController.AddFullAttributes(polledAttr, partyItemsScale);
        }
    }
}
