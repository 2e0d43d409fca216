/*
 * Gives a selectable object a PointerStateBase placed by offset. The state is pushed onto
 * InputManager's stack when the object is selected and removed on deselect or disable. Subclasses
 * override Awake to supply another state, and OnSelect or OnDeselect to add behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class SimpleButtonSelector : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField] protected Vector3 offset;
    public InputStateBase InputState;

    protected virtual void Awake()
    {

        List<(Sprite, string)> sprites = new List<(Sprite, string)>();
        // The Shift hint is listed only when the object also has an ITooltipHaver.
        if (TryGetComponent<ITooltipHaver>(out ITooltipHaver tooltipHaver))
        {
            sprites.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        }

        InputState = new PointerStateBase(gameObject)
        {
            Offset = offset,
            CursorOptions = sprites,
        };
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + offset, 0.2f);
    }

    /// <summary>
    /// Covers an object disabled while still selected.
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
