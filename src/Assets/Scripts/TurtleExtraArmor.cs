/*
 * Grants bonus armor while enabled. The same AttributeValue built in Awake is added to armor on
 * enable and removed on disable, so toggling the component does not stack the bonus.
 */
using UnityEngine;

public class TurtleExtraArmor : MonoBehaviour
{
    [SerializeField] private float baseArmor = 3.0f;
    [SerializeField] private float armorScale = 20.0f;
    
    private AttributeValue totalBonusArmor = new AttributeValue();
    private AttributeController attributeController;
    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        totalBonusArmor = new AttributeValue(baseArmor, armorScale);
    }
    private void OnEnable()
    {
        attributeController.AddAttributeValue("armor", totalBonusArmor);
    }
    private void OnDisable()
    {
        attributeController.RemoveAttributeValue("armor", totalBonusArmor);
    }
}
