/*
 * Shows a counter buff equal to armor divided by two and updates it whenever armor changes.
 */
using UnityEngine;

public class ArtificerTurretCounter : MonoBehaviour
{
    [SerializeField] private Sprite buffIcon;

    private BuffController buffController;
    private AttributeController attributeController;

    private GenericCounterBuff genericCounterBuff;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        // The integer cast truncates: armor 5 gives a count of 2.
        int count = (int)(attributeController.GetAttribute("armor").Value / 2);
        // The counter is created with the current count before the armor handler is attached, so
        // SetValue always has a buff to update.
        genericCounterBuff = new GenericCounterBuff(count, "turretCount", buffIcon)
        {
            RemoveOnZero = false
        };
        buffController.ReceiveBuff(genericCounterBuff, null);
        attributeController.OnAttributeChange += AttChange;
    }

    private void AttChange(string attKey)
    {
        if (attKey != "armor") return;
        int count = (int)(attributeController.GetAttribute("armor").Value / 2);
        genericCounterBuff.SetValue(count);
    }
}
