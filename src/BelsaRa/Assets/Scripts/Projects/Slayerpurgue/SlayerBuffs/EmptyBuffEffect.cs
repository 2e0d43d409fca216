/*
 * Applies an EmptyBuff to the target, carrying a string id, an icon and a duration (-1 by
 * default). An empty string id falls back to the BuffId enum's name, resolved once in Awake.
 */
using UnityEngine;

public class EmptyBuffEffect : EffectBase
{
    [SerializeField]
    private string buffIdNew = "";
    [SerializeField]
    private BuffId id;
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private float duration = -1;

    private void Awake()
    {
        // Lets the enum keep working when no string id is set.
        if (buffIdNew == "")
        {
            buffIdNew = id.ToString();
        }
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
        {
            return;
        }

        // The target's BuffController receives the buff along with the owner that cast it.
        BuffController bfC = target.gameObject.GetComponentPlugged<BuffController>();
        bfC.ReceiveBuff(new EmptyBuff(buffIdNew, sprite, duration), owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
