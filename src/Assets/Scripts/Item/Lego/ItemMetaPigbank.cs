/*
 * At combat end, once per instance, and only when the entity carries a HeroDataRef, it gives
 * bonusGold and plays a sound. It records itself in CombatSpawner's piggybanks list, removes its
 * item from the hero's items, calls EquipItem with true on the entity, and destroys the item's
 * object. Handler registration follows enable and disable.
 */
using UnityEngine;

[RequireComponent(typeof(ItemMeta))]
public class ItemMetaPigbank : MonoBehaviour
{
    public int bonusGold = 2;
    [SerializeField] private AudioClip piggybankSfx;
    public ItemData itemData;

    
    
    private EntityController entityController;
    private bool triggerOnce;

    private void Awake()
    {
        itemData = GetComponent<ItemMeta>().ItemData;
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private void OnEnable()
    {
        CombatSpawner.Instance.OnCombatEnd += CombatEnd;
    }
    
    private void OnDisable()
    {
        CombatSpawner.Instance.OnCombatEnd -= CombatEnd;
    }
    
    /// <summary>
    /// Lets the handler be run by hand from the inspector.
    /// </summary>
    [ContextMenu("Combat End")]

    void CombatEnd()
    {
        // The flag stops a second call from paying out again before the destroy takes effect.
        if (triggerOnce) return;
        var heroData = entityController.GetComponent<HeroDataRef>();
        if (!heroData) return;
        
        ShopData.Instance.ChangeGold(bonusGold);
        AudioMenuOpener.PlayDirect(piggybankSfx);
        CombatSpawner.Instance.piggybanks.Add(this);
        triggerOnce = true;

        heroData.HeroData.RemoveItem(itemData);
        itemData.EquipItem(entityController, true);
        
        Destroy(itemData.gameObject);
    }
}
