/*
 * Removes one buff from the target by string id. The id comes from buffIdNew, or from the name of
 * the BuffId enum value when that field is empty.
 */
using UnityEngine;

public class RemoveBuffEffect : EffectBase
{
    [SerializeField] private string buffIdNew = "";
    [SerializeField] private BuffId buffToRemove;

    private void Awake()
    {
        // Awake runs before any Activate, so the fallback id is set by the time a buff is removed.
        if (buffIdNew == "")
            buffIdNew = buffToRemove.ToString();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        target.GetComponent<BuffController>().RemoveBuff(buffIdNew);
    }

    public override void LoadAttributes(AttributeController attributeController) { }
}
