/*
 * Copies the cdr attribute's multiplier into the flat part of turtleHaste, once at Start and again
 * whenever cdr changes. The key check ignores changes to other keys, including turtleHaste itself.
 */
using UnityEngine;

public class TurtleTooltip : MonoBehaviour
{
    private AttributeController attributeController;
    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }
    private void Start()
    {
        UpdateAttributes();
    }

    private void OnEnable()
    {
        attributeController.OnAttributeChange += UpdateAttributes;
    }

    private void OnDisable()
    {
        attributeController.OnAttributeChange -= UpdateAttributes;
    }

    private void UpdateAttributes(string attKey)
    {
        if (attKey != "cdr") return;
        UpdateAttributes();
    }

    private void UpdateAttributes()
    {
        var cdr = attributeController.GetAttribute("cdr").Mult;
        var value = new AttributeValue
        {
            Flat = cdr
        };
        attributeController.SetAttribute("turtleHaste", value);
    }
}
