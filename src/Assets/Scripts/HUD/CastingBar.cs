/*
 * A fill bar shown and hidden through a CanvasGroup. SetValue updates the fill and fades the group
 * out at the empty end (0, or 1 when inverseFade is set); any other value shows it fully and
 * raises OnShow. Show flashes the bar and then fades it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CastingBar : MonoBehaviour
{
    [SerializeField]
    private float fadeDelay = 0.2f;

    [SerializeField]
    private CanvasGroup barGroup;

    [SerializeField]
    private Image hpBar;

    [SerializeField]
    private bool inverseFade;

    public Action OnShow;

    public void SetValue(float value)
    {
        hpBar.fillAmount = value;
        barGroup.DOKill();
        // This is an exact float comparison, so a value of 0.001 keeps the bar visible.
        if (value == (inverseFade ? 1f : 0f))
        {
            barGroup.DOFade(0f, fadeDelay);
            return;
        }
        barGroup.alpha = 1f;
        OnShow?.Invoke();
    }

    public void SetColor(Color color)
    {
        hpBar.color = color;
    }

    public void Show()
    {
        barGroup.DOKill();
        // Jumps to full opacity, then fades out over 2 seconds.
        barGroup.DOFade(0f, 2f).From(1f, true);
        OnShow?.Invoke();
    }
}
