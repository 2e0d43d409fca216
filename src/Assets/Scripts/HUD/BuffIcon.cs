/*
 * Shows a buff's sprite and optional counter, with a scale jiggle on changes. Blinking loops a
 * fade; blinkFlag records the request, and OnEnable restarts the blink, because Unity stops
 * coroutines when an object is deactivated.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuffIcon : MonoBehaviour
{
    [SerializeField]
    private TMP_Text counter;

    [SerializeField]
    private Image image;

    [SerializeField]
    private RectTransform rectTransform;

    private bool blinkFlag;
    private Coroutine blinkRef;

    private void OnEnable()
    {
        // Reactivation resumes a blink that was requested earlier, including one requested while
        // the icon was inactive.
        if (!blinkFlag)
        {
            return;
        }

        blinkRef = StartCoroutine(Blink());
    }

    private void OnDestroy()
    {
        rectTransform.DOKill();
        image.DOKill();
    }

    public void SetUp(Sprite sprite, bool jiggleworthy = true)
    {
        image.sprite = sprite;
        if (jiggleworthy)
        {
            Jiggle();
        }
    }

    public void SetCounter(float count, bool jiggleworthy = true)
    {
        // Floors the value, so 2.9 shows 2 and -0.5 shows -1.
        SetCounter(Mathf.FloorToInt(count), jiggleworthy);
    }

    public void SetCounter(int count, bool jiggleworthy = true)
    {
        if (counter)
        {
            counter.gameObject.SetActive(true);
            counter.text = count.ToString();
        }

        if (jiggleworthy)
        {
            Jiggle();
        }
    }

    public void HideCounter()
    {
        if (counter)
        {
            counter.gameObject.SetActive(false);
        }
    }

    public void StartBlinking()
    {
        if (blinkFlag)
        {
            return;
        }

        // Unity cannot start a coroutine on an inactive object, so only the flag is set and
        // OnEnable starts the blink later.
        if (!gameObject.activeInHierarchy)
        {
            blinkFlag = true;
            return;
        }

        blinkRef = StartCoroutine(Blink());
        blinkFlag = true;
    }

    public void StopBlinking()
    {
        blinkFlag = false;
        if (blinkRef != null)
        {
            StopCoroutine(blinkRef);
            blinkRef = null;
        }

        // Any running fade is killed, then the image returns to full opacity over 0.1 seconds.
        image.DOKill();
        image.DOFade(1f, 0.1f);
    }

    private void Jiggle()
    {
        if (!rectTransform)
        {
            return;
        }

        // The scale values are absolute: the icon snaps to 0.3 and bounces down to 0.2 over 0.3
        // seconds.
        rectTransform
            .DOScale(Vector3.one * 0.2f, 0.3f)
            .From(Vector3.one * 0.3f, true)
            .SetEase(Ease.OutBounce);
    }

    private IEnumerator Blink()
    {
        while (true)
        {
            // Every 0.5 seconds, alpha snaps to 1 and fades to 0.1, giving a repeating sawtooth.
            image.DOFade(0.1f, 0.5f).From(1f, true);

            yield return new WaitForSeconds(0.5f);
        }
    }
}
