/*
 * Gives a pet a share of party item attributes, scaled by factor, and keeps the pet's attribute
 * level in step with its hero data. Awake registers it with the TooltipAttributeOperator, so it
 * enters the party whenever that operator does.
 */
using UnityEngine;

public class PetAttributeOperator : MonoBehaviour, IEnterParty
{
    [SerializeField] private float factor = 0.5f;
    private AttributeController attributeController;
    private HeroDataRework heroData;
    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        heroData = gameObject.GetComponentPlugged<HeroDataRework>();
        gameObject.GetComponentPlugged<TooltipAttributeOperator>().tooltipChildren.Add(this);
    }

    private void Start()
    {
        heroData.OnLevelChange += OnLevelChange;
    }

    public void EnterParty(bool isLoad = false)
    {
        // When loading, party items are not applied again; only the event subscription is
        // restored.
        if (!isLoad) ItemManager.Instance.ReceivePartyItems(attributeController, factor);
        // Unsubscribing first leaves exactly one handler, even when EnterParty runs repeatedly.
        ItemManager.Instance.OnPartyAttributeChange -= OnPartyAttributeChange;
        ItemManager.Instance.OnPartyAttributeChange += OnPartyAttributeChange;
    }

    private void OnDestroy()
    {
        if (ItemManager.Instance != null) ItemManager.Instance.OnPartyAttributeChange -= OnPartyAttributeChange;
    }

    private void OnPartyAttributeChange(string key, AttributeValue value, bool removing)
    {
        // Example: a party item adding 10 hp gives a pet with factor 0.5 another 5. Removal
        // subtracts the same scaled amount, so the two cancel.
        if (removing) attributeController.RemoveAttributeValue(key, value * factor);
        else attributeController.AddAttributeValue(key, value * factor);
    }

    private void OnLevelChange(int level)
    {
        // Hero levels start at 1, while SetLevel receives the level minus one.
        attributeController.SetLevel(level - 1);
    }
}
