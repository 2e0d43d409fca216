/*
 * Ties the random-target skill's extra target count to one attribute. The count is set once in
 * Start and again whenever that attribute changes.
 */
using UnityEngine;

public class TargetXRandomScalePlugin : MonoBehaviour
{
    [SerializeField] private string scaleKey = "ap";
    [SerializeField] private float scaleValue = 25;

    private AttributeController attributeController;
    TargetXRandomSkill targetXRandom;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        targetXRandom = GetComponent<TargetXRandomSkill>();
    }

    private void Start()
    {
        OnAttChange(scaleKey);
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable means no updates arrive while the
    /// plugin is disabled.
    /// </summary>
    private void OnEnable()
    {
        attributeController.OnAttributeChange += OnAttChange;
    }

    private void OnDisable()
    {
        attributeController.OnAttributeChange -= OnAttChange;
    }

    private void OnAttChange(string attKey)
    {
        if (attKey != scaleKey) { return; }

        // Scaling is a percentage rounded up: ap 10 with scaleValue 25 gives 2.5, so 3 extra
        // targets.
        float addValue = attributeController.GetAttribute(attKey).Value * scaleValue / 100;
        targetXRandom.ExtraTargets = Mathf.CeilToInt(addValue);
    }
}
