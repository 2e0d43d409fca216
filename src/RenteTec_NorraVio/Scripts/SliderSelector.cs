/*
 * Builds a SliderInputState for the slider and registers it with InputManager while selected,
 * removing it on deselect or on disable. The cursor options hold the Shift action sprite only when
 * an ITooltipHaver component is present. The offset is shown in the editor as a gizmo.
 */
using Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderSelector : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField] private Vector3 offset;
    public InputStateBase InputState;
    [SerializeField] Slider slider;

    private void Awake()
    {
        // Stays empty when the object has no tooltip.
        var tupleList =  new System.Collections.Generic.List<(Sprite, string)>();
        if (TryGetComponent(out ITooltipHaver tooltip))
        {
            tupleList.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift"));
        }
        
        InputState = new SliderInputState(gameObject, slider)
        {
            Offset = offset,
            CursorOptions = tupleList
        };
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Yellow sphere of radius 0.2 at the offset position.
        Gizmos.DrawWireSphere(transform.position + offset, 0.2f);
    }
    
    private void OnDisable()
    {
        //if player selector is disabled, remove the state
        InputManager.RemoveState(InputState);
    }

    public virtual void OnSelect(BaseEventData eventData)
    {
        // Plays the cursor sound before adding the state.
        AudioMenuOpener.Play(SoundType.Cursor);
        InputManager.AddState(InputState);
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(InputState);
    }
}
