/*
 * UI shop slot that adds an input state matching its ShopType to InputManager while selected and
 * removes it on deselect. Activate toggles the slot: the first call tints it green and blocks
 * navigation, the next call restores the colour and, one frame later, the saved navigation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopSelector : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    
    /// <summary>
    /// Read only in Awake, so changing it later does not change the input state.
    /// </summary>
    public ShopType Type = ShopType.None;
    public Image Image { get; set; }
    private Color originalColor;
    private Selectable selectable;
    private InputStateBase inputState;
    private Navigation originalNavigation;
    private bool isActive;

    private void Awake()
    {
        // None and any type not listed get a BlankInputState.
        switch (Type)
        {
            case ShopType.ShopHero:
                inputState = new ShopHeroInputState(gameObject);
                break;
            case ShopType.ShopItem:
                inputState = new ShopItemInputState(gameObject);
                break;
            case ShopType.PartyHero:
                inputState = new PartyHeroInputState(gameObject);
                break;
            default:
                inputState = new BlankInputState(gameObject);
                break;
        }
        // Requires an Image and a Selectable on the same object; their colour and navigation are
        // saved for Deactivate.
        Image = GetComponent<Image>();
        originalColor = Image.color;
        selectable = GetComponent<Selectable>();
        originalNavigation = selectable.navigation;
    }
    public void Activate()
    {
        // A second Activate call acts as Deactivate.
        if (isActive)
        {
            Deactivate();
            return;
        }
        isActive = true;
        Image.color = Color.green;
        BlockNavigation();
    }

    public void Deactivate()
    {
        isActive = false;
        Image.color = originalColor;
        ResetNavigation();
    }

    public void OnSelect(BaseEventData eventData)
    {
        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    private void ResetNavigation()
    {
        // Navigation comes back on the next frame, not in the same frame as the deactivation.
        StartCoroutine(Skip1Frame());
    }

    private IEnumerator Skip1Frame()
    {
        yield return null;
        
        selectable.navigation = originalNavigation;
    }

    private void BlockNavigation()
    {
        // Mode.None keeps selection from leaving this slot while it is active.
        selectable.navigation = new Navigation
        {
            mode = Navigation.Mode.None
        };
    }

    public void SetSold()
    {
        // Only clears the sprite; the type, the input state and the active flag stay as they were.
        Image.sprite = null;
    }
}
