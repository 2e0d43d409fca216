/*
 * Gives a selectable object a ButtonOptionInputState built with the left and right buttons. The
 * state is pushed onto InputManager's stack on select and removed on deselect or disable. The
 * Shift hint is listed only when the object also has an ITooltipHaver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ButtonOptionSelector : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField] Button leftButton;
    [SerializeField] Button rightButton;

    [SerializeField] Vector3 offset;
    public InputStateBase InputState;

    private void Awake()
    {
        List<(Sprite, string)> sprites = new List<(Sprite, string)>();
        if (TryGetComponent<ITooltipHaver>(out ITooltipHaver tooltipHaver))
        {
            sprites.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        }

        InputState = new ButtonOptionInputState(gameObject, leftButton, rightButton)
        {
            Offset = offset,
            CursorOptions = sprites,
        };
    }

    /// <summary>
    /// Marks the cursor offset in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + offset, 0.2f);
    }

    /// <summary>
    /// Covers an object disabled while still selected; RemoveState ignores a state that is not on
    /// the stack.
    /// </summary>
    private void OnDisable()
    {
        InputManager.RemoveState(InputState);
    }

    public virtual void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.Change3);
        InputManager.AddState(InputState);
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(InputState);
    }
}
