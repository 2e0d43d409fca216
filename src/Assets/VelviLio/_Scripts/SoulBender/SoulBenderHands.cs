/*
 * Swaps the boss's hand objects for poses. Pray shows the praying hands and, for the given time,
 * hides the left hand plus the sword, or the right hand in the second phase. StartSecondPhase
 * plays a transformation that also swaps the blood moon sprite and fades in extra sprites. Both
 * stop a running pray swap first, and the phase flag decides which right-side object a later Pray
 * hides.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SoulBenderHands : MonoBehaviour
{
    [SerializeField] private GameObject leftHand;
    [SerializeField] private GameObject rightHand;
    [SerializeField] private GameObject rightSword;
    [SerializeField] private GameObject prayHands;
    [SerializeField] private List<SpriteRenderer> secondPhaseSprites = new List<SpriteRenderer>();

    [SerializeField] private Sprite secondPhaseSprite;
    [SerializeField] private SpriteRenderer bloodmoonRenderer;

    private Coroutine currentRoutine;
    private bool secondPhase;

    public void Pray(float duration)
    {
        if (currentRoutine != null)
            StopCoroutine(currentRoutine);

        currentRoutine = 
            StartCoroutine(TemporarySwap(duration, new List<GameObject> { prayHands }, new List<GameObject> { leftHand, secondPhase ? rightHand : rightSword }));
    }

    private IEnumerator TemporarySwap(float duration, List<GameObject> activate, List<GameObject> deactivate)
    {
        foreach (var gameobject in activate)
        {
            gameobject.SetActive(true);
        }

        foreach (var gameobject in deactivate)
        {
            gameobject.SetActive(false);
        }

        yield return new WaitForSeconds(duration);

        foreach (var gameobject in activate)
        {
            gameobject.SetActive(false);
        }

        foreach (var gameobject in deactivate)
        {
            gameobject.SetActive(true);
        }
    }

    public void StartSecondPhase(float duration)
    {
        if (currentRoutine != null)
            StopCoroutine(currentRoutine);

        secondPhase = true;

        // This routine is not stored in currentRoutine, so a Pray call during it doesn't stop it.
        StartCoroutine(Transformation(duration));
    }

    IEnumerator Transformation(float duration)
    {
        leftHand.SetActive(false);
        rightSword.SetActive(false);

        prayHands.SetActive(true);

        yield return new WaitForSeconds(3f);

        bloodmoonRenderer.sprite = secondPhaseSprite;

        foreach (SpriteRenderer renderer in secondPhaseSprites)
        {
            renderer.gameObject.SetActive(true);
            // Each sprite fades from 0 up to the alpha it already has, over 4 s.
            renderer.DOFade(renderer.color.a, 4).From(0f);
        }

        // The two waits add up to duration, so a duration of 5 holds the praying hands for 3 s and
        // then 2 s more.
        yield return new WaitForSeconds(duration - 3f);

        prayHands.SetActive(false);
    }
}
