/*
 * Shows a text balloon for two seconds and then fades it out. SetUp restores the alphas cached in
 * Awake, cancels running fades and starts the timer. Hide fades the text and the balloon, then
 * deactivates the object.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DreekScoreSpeechBalloon : MonoBehaviour
{
    private Coroutine coroutine;
    private Image balloonImage;
    private TMP_Text text;

    private bool hiding;
    private float textAlpha;
    private float balloonAlpha;

    private void Awake()
    {
        balloonImage = GetComponent<Image>();
        text = GetComponentInChildren<TMP_Text>();
        textAlpha = text.alpha;
        balloonAlpha = balloonImage.color.a;
    }

    /// <summary>
    /// Killing tweens and clearing hiding lets a new message interrupt a fade that is already
    /// running.
    /// </summary>
    public void SetUp(string translatedText)
    {
        gameObject.SetActive(true);
        text.DOKill();
        balloonImage.DOKill();
        hiding = false;
        text.alpha = textAlpha;
        Color balloonColor = balloonImage.color;
        balloonColor.a = balloonAlpha;
        balloonImage.color = balloonColor;
        text.text = translatedText;

        coroutine = StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(2f);
        Hide();
    }

    public void Hide()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);

        // Calls made during a fade do nothing; the object turns inactive when the 0.2 s balloon
        // fade finishes.
        if (hiding)
            return;

        hiding = true;

        text.DOFade(0, 0.15f);
        balloonImage.DOFade(0, 0.2f).onComplete += () =>
        {
            gameObject.SetActive(false);
        };
    }
}
