/*
 * Fires nextSkill whenever the attribute named by attributeKey changes. The subscription follows
 * the component's enabled state, and Awake runs before OnEnable, so the controller is found in
 * time. lockFlag stops the skill from retriggering itself if it changes that same attribute.
 */
using UnityEngine;

public class CastOnAttributeChange : MonoBehaviour
{
    [SerializeField] private BaseSkill nextSkill;
    [SerializeField] private string attributeKey = "hp";

    private AttributeController attributeController;
    private bool lockFlag;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void OnEnable()
    {
        attributeController.OnAttributeChange += AttChange;
    }

    private void OnDisable()
    {
        attributeController.OnAttributeChange -= AttChange;
    }

    private void AttChange(string attribute)
    {
        // Changes that arrive while the skill is being tried are ignored, which prevents unbounded
        // recursion.
        if (attribute != attributeKey || lockFlag) return;

        lockFlag = true;

        nextSkill.TrySkill(out _);

        lockFlag = false;
    }
}
