/*
 * Plays a visual of the target being hauled up. A hook sprite appears at the target and tweens to
 * world y 9 over 2 seconds, carrying a copy of the target's body sprite that hangs 0.5 below it at
 * a 45 degree tilt. The target itself does not move.
 */
using DG.Tweening;
using UnityEngine;

public class HookUpEffect : EffectBase
{
    [SerializeField] private Sprite hookSpriteRef;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        var graphics = target.gameObject.GetComponentPlugged<GraphicsContainer>();
        if (!graphics) return;
        var sprite = graphics.BodySpriteRenderer.sprite;
        var hook = new GameObject("Hook");
        var hookSpriteRenderer = hook.AddComponent<SpriteRenderer>();
        hookSpriteRenderer.sprite = hookSpriteRef;
        hookSpriteRenderer.sortingOrder = 9;
        hook.transform.position = target.transform.position;
        hook.transform.DOMoveY(9, 2);
        var hooked = new GameObject("Hooked");
        var hookedSpriteRenderer = hooked.AddComponent<SpriteRenderer>();
        hookedSpriteRenderer.sprite = sprite;
        hookedSpriteRenderer.sortingOrder = 10;
        hookedSpriteRenderer.transform.localScale = graphics.transform.localScale;
        // Parenting it to the hook makes it follow the tween and be destroyed along with the hook
        // after 4 seconds.
        hooked.transform.SetParent(hook.transform);
        hooked.transform.localPosition = new Vector3(0.0f, -0.5f, 0.0f);
        hooked.transform.eulerAngles = new Vector3(0.0f, 0.0f, 45.0f);
        Destroy(hook, 4.0f);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
