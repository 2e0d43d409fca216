/*
 * Gives the target a half-second cdr buff. Its value is baseHaste plus the caster's own cdr
 * attribute, computed in LoadAttributes.
 */
using UnityEngine;

public class ArtificerHasteEffect : EffectBase
{
    [SerializeField] private Sprite buffSprite;
    [SerializeField] private float baseHaste = 30f;

    private AttributeValue loadedValue;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        var buffController = target.GetComponent<BuffController>();
        if (!buffController) return;
        var hasteBuff = new GenericAttributeBuff
        {
            AttributeKey = "cdr",
            Id = "ArtificerHaste",
            AttributeValue = loadedValue,
            Duration = 0.5f,
            Sprite = buffSprite
        };
        buffController.ReceiveBuff(hasteBuff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // Must run before Activate; otherwise the buff carries the unset loadedValue.
        loadedValue = new AttributeValue(0, baseHaste) + attributeController.GetAttribute("cdr");
    }
}
