/*
 * Slides a UI panel to x = 0 while barrage effects are active and back to its rest x once they
 * end. Activate either starts the entrance and a Timer coroutine or, if one is already running,
 * pushes its deadline later. Timer checks that shared deadline every frame and then starts the
 * exit.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BarrageFXEntrance : MonoBehaviour
{
    [SerializeField] private RectTransform rect;
    [SerializeField] private float animationBaseDuration = 1;

    private float originalX;
    private float clockTime;
    /// <summary>
    /// True while the panel is out or leaving. Activate uses it to choose between starting a new
    /// countdown and extending the running one.
    /// </summary>
    private bool gettingOut = true;

    public static BarrageFXEntrance Instance;

    private void Awake()
    {
        Instance = this;
        originalX = rect.anchoredPosition.x;
    }

    public void Activate(float duration)
    {
        if (gettingOut)
        {
            MoveToPos();
            gettingOut = false;
            StartCoroutine(Timer(duration));
        }
        else
        {
            // Extensions only lengthen the countdown: with 3 s left, Activate(1) keeps the current
            // end time.
            var newTime = Time.time + duration;
            if (newTime > clockTime) clockTime = newTime;
        }
    }

    private IEnumerator Timer(float duration)
    {
        clockTime = Time.time + duration;
        while (Time.time < clockTime)
        {
            yield return null;
        }
        gettingOut = true;
        MoveOut();
    }

    private void MoveToPos()
    {
        var amountToMove = Mathf.Abs(originalX - rect.anchoredPosition.x);
        // The tween time scales with the distance still to cover. With originalX 400 and the panel
        // at 100, 300 is already covered, so a 1 s base gives 0.25 s.
        var duration = animationBaseDuration - (animationBaseDuration * amountToMove / originalX);
        // Killing running tweens keeps an interrupted exit from fighting the new entrance.
        rect.DOKill();
        rect.DOAnchorPosX(0, duration);
    }

    private void MoveOut()
    {
        var amountToMove = Mathf.Abs(originalX - rect.anchoredPosition.x);
        var duration = animationBaseDuration * amountToMove / originalX;
        rect.DOKill();
        rect.DOAnchorPosX(originalX, duration);
    }
}
