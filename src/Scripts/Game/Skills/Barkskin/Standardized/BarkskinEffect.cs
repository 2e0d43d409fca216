/*
 * Gives the target a new Barkskin buff built from the serialized charges, duration and icon, and
 * plays floating text when one is set.
 */
using Audio;
using UnityEngine;

public class BarkskinEffect : EffectBase
{
    [SerializeField]
    private BuffId buffId = BuffId.Barkskin;

    /// <summary>
    /// Name of the Custom Buff ID
    /// </summary>
    [SerializeField]
    private string buffIdNew = "Barkskin";

    [SerializeField]
    private AttributeValue durationBase = new AttributeValue(10, 0);

    [SerializeField]
    private Sprite buffIcon;

    [SerializeField]
    private int quantity = 3;

    [SerializeField]
    private FloatingTextEffect floatingText;


    private void Awake()
    {
        // An empty custom ID falls back to the enum value's name.
        if (buffIdNew == "") buffIdNew = buffId.ToString();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        if (floatingText) floatingText.PlayAtPosition(transform.root.transform.position);

        target.GetComponent<BuffController>().ReceiveBuff(new BarkskinBuff(quantity, durationBase.Value, buffIcon, buffIdNew), owner);
    }

    /// <summary>
    /// This is empty, so durationBase is used as serialized and owner attributes never change it.
    /// </summary>
    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
