/*
 * Swaps the base selector's plain pointer state for a ReselectStateBase that carries an override
 * object, defaulting to this object, and a count of frames to skip. Base.Awake is not called, so
 * only this state is created. Selection handling comes from SimpleButtonSelector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ResselectButtonSelector : SimpleButtonSelector
{
    [SerializeField] GameObject overrideGameObject;
    [SerializeField] int skippedFrames = 1;
    protected override void Awake()
    {
        if (!overrideGameObject)
        {
            overrideGameObject = gameObject;
        }

        List<(Sprite, string)> sprites = new List<(Sprite, string)>();
        if (TryGetComponent<ITooltipHaver>(out ITooltipHaver tooltipHaver))
        {
            sprites.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        }

        InputState = new ReselectStateBase(gameObject)
        {
            OverrideGameObject = overrideGameObject,
                SkippedFrames = skippedFrames,
                Offset = offset,
                CursorOptions = sprites,
        };
    }
}
