/*
 * Derives two attributes from others on the same entity: sunAD from the multiplier part of cdr,
 * and moonCDR from ap's value. It recomputes them at Start and whenever ap or cdr changes.
 */
using UnityEngine;

public class SunConverter : MonoBehaviour
{
    private float adScale = 100;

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
        // Only ap and cdr feed the derived values, so changes to other keys are ignored.
        if (attKey != "ap" && attKey != "cdr") return;

        UpdateAttributes();
    }

    private void UpdateAttributes()
    {
        AttributeValue cdr = new AttributeValue(attributeController.GetAttribute("cdr"));
        AttributeValue ap = new AttributeValue(attributeController.GetAttribute("ap"));

        // The copy's cdr multiplier becomes a flat amount at one tenth, and its multiplier is
        // cleared; for example, Mult 20 gives Flat 2.
        cdr.Flat = cdr.Mult / 10;
        cdr.Mult = 0;

        // Ten times ap's value goes in as the second constructor argument; for example, an ap
        // value of 3 gives 30.
        AttributeValue moon = new AttributeValue(0, ap.Value * 10);

        // With adScale at 100, the factor adScale / 100 is 1, so sunAD equals the converted cdr.
        attributeController.SetAttribute("sunAD", cdr * adScale / 100);
        attributeController.SetAttribute("moonCDR", moon);
    }
}
