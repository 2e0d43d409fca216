/*
 * On a controller selection, moves a ScrollRect's content so the selected item lines up with the
 * viewport, then pushes the input state through the base class. Mouse selections return early and
 * skip both the scroll and the push.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollButtonSelector : SimpleButtonSelector
{
    [SerializeField] Transform movingTransform;

    public ScrollRect ScrollRect;
    ScrollRect.MovementType originalScroll;

    protected override void Awake()
    {
        if (!movingTransform)
            movingTransform = transform;
        base.Awake();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (InputManager.IsMouseActive)
            return;

        // Layout is refreshed so the positions read below are current.
        Canvas.ForceUpdateCanvases();
        ScrollRect.StopMovement();

        var pos1 = (ScrollRect.viewport).localPosition;
        var pos2 = movingTransform.localPosition;
        originalScroll = ScrollRect.movementType;

        // Unrestricted stops the ScrollRect from clamping or springing the content back.
        ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        // For example, a viewport at y 0 and an item at y -300 put the content at y 300.
        ScrollRect.content.localPosition = new Vector2(ScrollRect.content.localPosition.x, -(pos1.y + pos2.y));

        base.OnSelect(eventData);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        // The default enum value is Unrestricted, so a deselect with no earlier controller select
        // restores nothing.
        if (originalScroll != ScrollRect.MovementType.Unrestricted)
            ScrollRect.movementType = originalScroll;

        base.OnDeselect(eventData);
    }
}
