/*
 * Turns the item into a broken version at the first combat end it sees and keeps a "GlassShiv"
 * attribute as the marker. Awake collects the entity, the hero data and the hero's entity. The
 * combat-end handler marks the attribute, calls EquipItem with true on the entity and, if the hero
 * still lists the item, on the hero's entity. It then rewrites the item data and calls EquipItem
 * with false on the same targets, so the data swap sits between the two calls.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ItemMeta))]
public class ItemMetaTransformEndCombat : MonoBehaviour
{
    [SerializeField] private ItemData itemData;
    [SerializeField] private List<ItemAux> newStats = new List<ItemAux>();
    [SerializeField] private AttributeController itemAtt;
    [SerializeField] private Sprite newSprite;
    [SerializeField] private FXEffect effect;
    
    private bool triggerOnce;

    private EntityController entityController;
    private EntityController heroDataEntity;
    private HeroDataRework heroDataRework;

    private void Awake()
    {
        itemData = GetComponent<ItemMeta>().ItemData;
        entityController = gameObject.GetComponentPlugged<EntityController>();
        var heroData = entityController.GetComponent<HeroDataRef>();
        heroDataRework = heroData.HeroData;
        heroDataEntity = heroDataRework.GetComponent<EntityController>();

        // Unparenting comes after the lookups above have read their references.
        transform.SetParent(null);
    }
    

    private void OnEnable()
    {
        CombatSpawner.Instance.OnCombatEnd += CombatEnd;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnCombatEnd -= CombatEnd;
    }

    private void Start()
    {
        // A positive marker means the item was already transformed, so the combat-end handler is
        // disabled.
        if(itemAtt.GetAttribute("GlassShiv").Value > 0) triggerOnce = true;
    }

    [ContextMenu("Combat End")]
    void CombatEnd(Health a)
    {
        // Forwards to the parameterless handler and ignores the Health argument.
        CombatEnd();
    }

    void CombatEnd()
    {
        if (triggerOnce) return;
        // Set before any work, so a repeated event returns at once.
        triggerOnce = true;

        // This marker is what Start here and GlassShivSaveCheck read to tell that the item is
        // already broken.
        itemAtt.AddAttributeValue("GlassShiv", new AttributeValue(1, 0));
        
        if(entityController) itemData.EquipItem(entityController, true);
        var hasItem = heroDataRework.Items.Contains(itemData);
        // The hero side is only bracketed when the hero's item list still contains this item, and
        // the check is taken once so both calls match.
        if(hasItem) itemData.EquipItem(heroDataEntity, true);
        
        TransformShiv();
        
        if(entityController) itemData.EquipItem(entityController, false);
        if(hasItem) itemData.EquipItem(heroDataEntity, false);
        
        effect.Activate();
    }

    /// <summary>
    /// Overwrites name, cost, sprite, skill and effect list in place. GlassShivSaveCheck calls this
    /// too, to reapply the change.
    /// </summary>
    public void TransformShiv()
    {
        itemData.Name = "BrokenShiv";
        itemData.Cost = 0;
        itemData.Sprite = newSprite;
        itemData.Skill = null;
        itemData.itemEffects = newStats;
    }

}
