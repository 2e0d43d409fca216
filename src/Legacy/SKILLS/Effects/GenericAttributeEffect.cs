/*
 * Effect that gives its target a GenericAttributeBuff built from the configured fields. The
 * applied value is attributeValue plus BonusValue plus a per-level part and a per-loop part,
 * recomputed by LoadAttributes. Awake computes a first total without the level and bonus parts, so
 * Activate works even before LoadAttributes. Targets without a BuffController are skipped.
 */
using UnityEngine;

public class GenericAttributeEffect : EffectBase
{
    [SerializeField]
    private string buffId = "Change Me";

    [SerializeField]
    private string attributeKey = "Nothing!";

    [SerializeField]
    private AttributeValue attributeValue = new AttributeValue(0, 50);

    [SerializeField]
    private AttributeValue attributeValueLevel = new AttributeValue();

    [SerializeField]
    private AttributeValue attributeValueLoop = new AttributeValue();

    [SerializeField]
    private Sprite buffIcon = null;

    [SerializeField]
    private float duration = -1;

    [SerializeField]
    private bool buffShowValue = false;

    [SerializeField]
    private bool alwaysReplaceAttValue = false;

    public AttributeValue BonusValue { get; set; } = new AttributeValue();
    private AttributeValue attributeValueTotal;

    private void Awake()
    {
        // Uses only the loop scaling, since no AttributeController is available here.
        attributeValueTotal = attributeValue + (attributeValueLoop * MapGlobalInfo.currentLoop);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        BuffController buffController = target.gameObject.GetComponent<BuffController>();
        if (!buffController)
            return;

        // A new buff object is made on each call; the default duration of -1 yields a buff with no
        // timer.
        GenericAttributeBuff buff = new GenericAttributeBuff() { Id = buffId, Sprite = buffIcon, AttributeKey = attributeKey, AttributeValue = attributeValueTotal, Duration = duration, ShowNumber = buffShowValue, AlwaysReplace = alwaysReplaceAttValue };
        buffController.ReceiveBuff(buff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // At level 2 and loop 1 this is attributeValue + BonusValue + attributeValueLevel * 2 +
        // attributeValueLoop * 1; changes to BonusValue take effect only at the next call.
        attributeValueTotal = attributeValue + BonusValue + (attributeValueLevel * attributeController.GetLevel()) + (attributeValueLoop * MapGlobalInfo.currentLoop);
    }
}
