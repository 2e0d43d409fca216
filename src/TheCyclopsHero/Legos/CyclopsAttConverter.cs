/*
 * Converts the hero's raw attributes into derived ones whenever they change. "ap" is moved
 * wholesale into "cyclopAuraInt" and then reset. "ad" sets the boulder throw range to its base
 * plus one fifth of "ad", and at level 2, gains in "ad" also add hp. Start casts intShineSkill if
 * "ap" is positive, before the first conversion clears it, then converts both attributes once.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CyclopsAttConverter : MonoBehaviour
{
    private float intScale = 100f;
    private float strToHPScale = 300f;
    [SerializeField] private BaseSkill intShineSkill;
    [SerializeField] private HoldForEnemyInRangeSkill throwBoulderRange;
    private AttributeController attributeController;
    private bool lockFlag;
    private float previousStrValue;
    private float rangeBase;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        rangeBase = throwBoulderRange.GetRange();
    }

    private void Start()
    {
        if (attributeController.GetAttribute("ap").Value > 0)
            intShineSkill.TrySkill(out var cooldown);
        UpdateAttributes("ap");
        UpdateAttributes("ad");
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
        // Guards against re-entry while this method writes attributes, such as when those writes
        // raise OnAttributeChange again.
        if (lockFlag) return;
        lockFlag = true;

        if (attKey == "ap") UpdateInt();
        else if (attKey == "ad")
        {
            UpdateStrToRange();
            if (attributeController.GetLevel() == 2)
                UpdateStrToHP();
        }

        lockFlag = false;
    }

    private void UpdateInt()
    {
        var intAtt = new AttributeValue(attributeController.GetAttribute("ap"));
        attributeController.AddAttributeValue(
            "cyclopAuraInt", intAtt * intScale / 100);
        attributeController.SetAttribute("ap", new AttributeValue());
    }

    private void UpdateStrToHP()
    {
        var att = new AttributeValue(attributeController.GetAttribute("ad"));
        // Only the change since the last call counts; previousStrValue starts at 0, so ad 10 first
        // adds 30 hp, and a later ad 12 adds 6 more.
        var difference = att.Value - previousStrValue;
        attributeController.AddAttributeValue("hp",
            new AttributeValue(difference * strToHPScale / 100, 0));
        previousStrValue = att.Value;
    }

    private void UpdateStrToRange()
    {
        // With ad 10, this adds 2 to the range captured in Awake.
        throwBoulderRange.SetRange(rangeBase + attributeController.GetAttribute("ad").Value / 5f);
    }

    /// <summary>
    /// Editor context-menu entries that add or remove AttributeValue(1, 0) on ap or ad to drive the
    /// conversions by hand.
    /// </summary>
    [ContextMenu("Add Int")]
    private void AddInt()
    {
        attributeController.AddAttributeValue("ap", new AttributeValue(1f, 0f));
    }

    [ContextMenu("Sub Int")]
    private void SubInt()
    {
        attributeController.RemoveAttributeValue("ap", new AttributeValue(1f, 0f));
    }

    [ContextMenu("Add Str")]
    private void AddStr()
    {
        attributeController.AddAttributeValue("ad", new AttributeValue(1f, 0f));
    }

    [ContextMenu("Sub Str")]
    private void SubStr()
    {
        attributeController.RemoveAttributeValue("ad", new AttributeValue(1f, 0f));
    }
}
