/*
 * Shows a fixed tooltip through TooltipManager while the pointer is over the object and hides it
 * on exit, with the title tinted by Color.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SimpleTooltipTrigger : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] public string TextMain;
    [SerializeField] public Color Color;
    [SerializeField] public string TextBody;
    [SerializeField] public string TextFlavor;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Literal backslash-n sequences typed in the Inspector become real line breaks in the
        // flavor text.
        TooltipManager.Instance?.SetUp(new ColoredText(TextMain ?? "", Color), "", TextBody, TextFlavor.Replace("\\n","\n"), 0);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }

    public void OnDrop(PointerEventData eventData)
    {
    }
}
