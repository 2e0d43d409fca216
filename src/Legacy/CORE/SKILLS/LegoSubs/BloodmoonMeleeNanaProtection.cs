/*
 * Grants flat armor while a buff with the configured Id is on the entity. It listens to the
 * BuffController's receive and remove events only while enabled. It adds armorGain to the armor
 * attribute when a matching buff arrives and removes the same amount when one leaves.
 */
using UnityEngine;

public class BloodmoonMeleeNanaProtection : MonoBehaviour
{
    [SerializeField]
    private string buffId = "Bloodmoon";

    [SerializeField]
    private float armorGain = 2f;

    private AttributeController attributeController;
    private BuffController buffController;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    /// <summary>
    /// Subscriptions follow the enabled state, so a disabled component neither adds nor removes
    /// armor; Awake must have cached buffController first.
    /// </summary>
    private void OnEnable()
    {
        buffController.OnBuffReceive += ReceiveBuff;
        buffController.OnBuffRemove += RemoveBuff;
    }

    private void OnDisable()
    {
        buffController.OnBuffReceive -= ReceiveBuff;
        buffController.OnBuffRemove -= RemoveBuff;
    }

    private void ReceiveBuff(BuffBase receivingBuff)
    {
        if (receivingBuff.Id != buffId)
            return;

        attributeController.AddAttributeValue("armor", new AttributeValue(armorGain));
    }

    private void RemoveBuff(BuffBase receivingBuff)
    {
        if (receivingBuff.Id != buffId)
            return;

        attributeController.RemoveAttributeValue("armor", new AttributeValue(armorGain));
    }
}
