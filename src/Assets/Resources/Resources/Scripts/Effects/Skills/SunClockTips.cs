/*
 * Tips panel that slides in with a random localized tip when the sun clock reaches phase 3. It
 * slides back to its starting x position when the phase returns to 0. DOTween animates the
 * movement and the text fade. Other phases leave the panel as it is.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class SunClockTips : MonoBehaviour
{
    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private TMP_Text tipText;
    [SerializeField]
    private float animationBaseDuration = 1f;
    [SerializeField]
    private List<string> tipStringKeys = new List<string>();

    private float originalX;
    /// <summary>
    /// Index of the tip shown last, which is excluded from the next pick so a tip never repeats
    /// back to back. It starts at 0, so the first pick skips the first key.
    /// </summary>
    private int oldIndex;

    private void Awake()
    {
        originalX = rect.anchoredPosition.x;
    }

    private void OnEnable()
    {
        SunClockManager.Instance.OnSunTimeChange += Activation;
    }

    private void OnDisable()
    {
        SunClockManager.Instance.OnSunTimeChange -= Activation;
    }

    private void Activation(int time)
    {
        if (time == 0)
        {
            MoveOut();
        }
        else if (time == 3)
        {
            MoveToPos();
        }
    }

    private void MoveToPos()
    {
        // Keys are paired with their indices before filtering, so the chosen index still refers to
        // tipStringKeys.
        var pair = tipStringKeys.Select((value, index) => (value, index))
            .Where((x, i) => i != oldIndex).ToList().Random();

        oldIndex = pair.index;

        tipText.text = LeanLocalization.GetTranslationText(pair.value);

        rect.DOAnchorPosX(0, animationBaseDuration);
        // The text fades in from fully transparent while the panel slides to x = 0 over the same
        // duration.
        tipText.DOFade(1, animationBaseDuration).From(0);
    }

    private void MoveOut()
    {
        rect.DOAnchorPosX(originalX, animationBaseDuration);
        tipText.DOFade(0, animationBaseDuration);
    }
}
