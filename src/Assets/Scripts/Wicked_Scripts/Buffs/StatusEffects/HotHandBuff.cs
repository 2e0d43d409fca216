/*
 * Stacking buff that adds its factor to cdr once on activation and once more on every stack,
 * counting the stacks on its icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HotHandBuff : BuffBase
{
    private AttributeValue factor;
    private BuffIcon icon;
    private AttributeController attributeController;
    /// <summary>
    /// Starts at one for the first application.
    /// </summary>
    private int count = 1;

    public HotHandBuff(AttributeValue factor, Sprite sprite) : base()
    {
        this.Id = "HotHand";
        this.factor = factor;
        this.Sprite = sprite;
    }

    public override bool Activate(BuffController buffController, EntityController owner = null)
    {
        attributeController = buffController.gameObject.GetComponentPlugged<AttributeController>();
        attributeController.AddAttributeValue("cdr", factor);

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            icon.SetCounter(count, true);
        }
        return true;
    }

    /// <summary>
    /// The new instance is ignored: each stack re-adds this instance's factor, so three receptions
    /// apply it three times and the icon shows 3.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
        attributeController.AddAttributeValue("cdr", factor);
        count++;
        if (icon)
        {
            icon.SetCounter(count, true);
        }
    }

    public override void Deactivate()
    {
    }
}
