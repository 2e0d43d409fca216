/*
 * Shows one synergy's token count as a tinted icon with an "Nx" label inside a TokenWindow, and
 * passes pointer input to the window's shared dragger and the tooltip manager. SetUp must run
 * before any count change, because removing the last token reports back to the window and the
 * dragger.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TokenDisplay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler,
    IEndDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public int Count;

    public Action CountChange;
    public SynergyData Synergy;

    private DraggerContainer dragger;
    private Image image;

    private TMP_Text text;
    private TokenWindow window;


    public void OnBeginDrag(PointerEventData eventData)
    {
    }


    public void OnDrag(PointerEventData eventData)
    {
    }


    public void OnDrop(PointerEventData eventData)
    {
    }


    public void OnEndDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Pressing hands the icon sprite and synergy colour to the dragger, closes any tooltip, and
    /// dims this icon to half alpha until release.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        dragger.SetUp(image.sprite, Synergy.Color);

        TooltipManager.Instance.End();
        Fade();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // No tooltip or hover sound is shown while something is being dragged over the icon.
        if (eventData.dragging) return;

        TooltipManager.Instance.SetUpToken(this);
        AudioMenuOpener.Play(Data.SoundType.HOVER);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
        dragger.End();
        Fade(true);
    }

    private void Awake()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<TMP_Text>();
    }

    public void SetUp(SynergyData synergy, TokenWindow window, int amount = 1)
    {
        Synergy = synergy;
        image.color = synergy.Color;

        this.window = window;
        dragger = window.Dragger;
        UpdateCounter(amount);
    }

    public void AddTokens(int amount)
    {
        UpdateCounter(Count + amount);
        CountChange?.Invoke();
    }

    public void RemoveTokens(int amount)
    {
        UpdateCounter(Count - amount);
        CountChange?.Invoke();
    }

    /// <summary>
    /// A result of zero or less, such as Count 2 minus 3, unregisters the display, ends the drag
    /// and destroys the object. Count and the label are still written, because Destroy takes effect
    /// later in the frame.
    /// </summary>
    private void UpdateCounter(int amount)
    {
        if (amount <= 0)
        {
            window.RemoveDisplay(this);
            dragger.End();
            Destroy(gameObject);
        }

        Count = amount;
        text.text = Count + "x";
    }

    private void Fade(bool reverse = false)
    {
        var color = image.color;
        color.a = reverse ? 1f : 0.5f;
        image.color = color;
    }
}
