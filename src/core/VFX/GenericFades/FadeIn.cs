/*
 * On Start, fades each listed sprite's alpha from startingFade to endingFade over fadeTime. All
 * sprites fade in parallel inside one sequence that also holds a holdFor interval.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FadeIn : MonoBehaviour
{
    [SerializeField] private float fadeTime = 1f;
    [SerializeField] private float holdFor;
    [SerializeField] private float startingFade = 0.2f;
    [SerializeField] private float endingFade = 1f;
    [SerializeField] private List<SpriteRenderer> spritesToFade;

    // Start is called before the first frame update
    void Start()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(holdFor);

        foreach(SpriteRenderer rend in spritesToFade)
        {
            // From sets the start alpha, so each sprite jumps to startingFade before fading.
            seq.Join(rend.DOFade(endingFade, fadeTime).From(startingFade));
        }

        seq.Play();
    }
}
