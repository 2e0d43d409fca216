/*
 * Tints a sprite renderer to match the sun clock phase. It applies the current phase right away
 * and then follows each change. Phases 0, 1 and 2 map to the dawn, neutral dawn and night colors,
 * and any other value to the neutral night color.
 */
using DG.Tweening;
using UnityEngine;

public class SunClockColorShift : MonoBehaviour
{
    [SerializeField]
    private Color dawnColor;
    [SerializeField]
    private Color dawnNeutralColor;
    [SerializeField]
    private Color nightColor;
    [SerializeField]
    private Color nightNeutralColor;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    private void Start()
    {
        TimeChange(SunClockManager.Instance.GetSunTime());
        SunClockManager.Instance.OnSunTimeChange += TimeChange;
    }

    private void OnEnable()
    {
        // Without a manager instance there is nothing to read or subscribe to, so enabling does
        // nothing.
        if (!SunClockManager.Instance) return;

        TimeChange(SunClockManager.Instance.GetSunTime());
        SunClockManager.Instance.OnSunTimeChange += TimeChange;
    }

    private void OnDisable()
    {
        if (!SunClockManager.Instance) return;

        SunClockManager.Instance.OnSunTimeChange -= TimeChange;
    }

    private void TimeChange(int time)
    {
        spriteRenderer.color = time switch
        {
            0 => dawnColor,
            1 => dawnNeutralColor,
            2 => nightColor,
            _ => nightNeutralColor
        };
    }
}
