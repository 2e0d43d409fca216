/*
 * Feeds a GenericAttributeEffect a bonus built from the attributes named in scales. The bonus is
 * recomputed at Start and whenever one of those attributes changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifierGenericAttributePlugin : MonoBehaviour
{
    [SerializeField] private bool valueToMult;
    [SerializeField] private bool valueToFlat;
    [SerializeField] private List<string> scales = new List<string>();
    [SerializeField] private GenericAttributeEffect genericAttributeEffect;
    private AttributeController attributeController;

    void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        OnAttChange();
    }

    private void OnEnable()
    {
        attributeController.OnAttributeChange += OnAttChange;
    }

    private void OnDisable()
    {
        attributeController.OnAttributeChange -= OnAttChange;
    }

    void OnAttChange(string attKey)
    {
        if (!scales.Contains(attKey))
            return;

        OnAttChange();
    }

    /// <summary>
    /// Rebuilds from zero each time so old values never pile up. valueToMult takes precedence over
    /// valueToFlat, and with neither set the whole attribute values are summed. For example, scales
    /// with values 2 and 3 and valueToMult set give Mult 5.
    /// </summary>
    void OnAttChange()
    {
        var cc = new AttributeValue();

        foreach (var s in scales)
        {
            var att = attributeController.GetAttribute(s);

            if (valueToMult)
                cc.Mult += att.Value;
            else if (valueToFlat)
                cc.Flat += att.Value;
            else
                cc += att;
        }

        genericAttributeEffect.BonusValue = cc;
    }
}
