/*
 * A lock toggle button. SetLocked and SetUnlocked swap its sprite and tooltip key and record the
 * state, and Press asks ShopSellerController to unlock or lock based on that state, then bounces.
 * The hotkey hint appears on hover only when the mouse is active and no drag is in progress, and
 * it hides on exit.
 */
using BRAVETOR.Utilities;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LockSwapper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Sprite lockedSprite;
    [SerializeField] private Sprite unlockedSprite;
    
    [SerializeField] private Image spriteRenderer;
    [SerializeField] private TranslatedTooltip translatedTooltip;
    [SerializeField] private BounceOnTrigger bounceOnTrigger;
    [SerializeField] private GameObject hotkeyObject;

    private bool locked = false;

    void Start()
    {
        hotkeyObject.SetActive(false);
    }

    public void SetLocked()
    {
        locked = true;
        spriteRenderer.sprite = lockedSprite;
        translatedTooltip.textKey = "closelock";
    }

    public void SetUnlocked()
    {
        locked = false;
        spriteRenderer.sprite = unlockedSprite;
        translatedTooltip.textKey = "openlock";
    }

    /// <summary>
    /// Press does not flip locked itself; the state changes only when SetLocked or SetUnlocked is
    /// called.
    /// </summary>
    public void Press()
    {
        if (locked)
        {
            ShopSellerController.Instance.Unlock(true);
        }
        else
        {
            ShopSellerController.Instance.Lock();
        }

        bounceOnTrigger.AnimateBounce();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.dragging) return;

        if (InputManager.IsMouseActive)
        {
            hotkeyObject.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hotkeyObject.SetActive(false);
    }
}
