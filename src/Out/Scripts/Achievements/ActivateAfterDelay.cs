/*
 * Waits activationDelay seconds in a coroutine started from Start, then switches on each listed
 * object. When FadeInFlag is set, each object's SpriteRenderer fades from alpha 0 up to the alpha
 * it already had, over FadeInDelay seconds. OnDestroy kills those sprite tweens without completing
 * them, so a fade stops where it stands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// handles the game object setactive after delay, optionally fading sprites in.
/// </summary>
public class ActivateAfterDelay : MonoBehaviour
{
    [SerializeField] private float activationDelay = 2f;
    [SerializeField] private float FadeInDelay = 2f;       
    [SerializeField] private List<GameObject> objectsToActivate = new List<GameObject>();

    [SerializeField] private bool FadeInFlag = false;

    private void Start()
    {
        StartCoroutine(Timer());
    }

    private void OnDestroy()
    {
        foreach (var item in objectsToActivate)
        {
            if(FadeInFlag && item.TryGetComponent(out SpriteRenderer spriteRenderer))
            {
                spriteRenderer.DOKill(false);
            }
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(activationDelay);
        foreach (var item in objectsToActivate)
        {
            item.SetActive(true);

            if(FadeInFlag && item.TryGetComponent(out SpriteRenderer spriteRenderer))
            {
               spriteRenderer.DOFade(spriteRenderer.color.a, FadeInDelay).From(0f);
            }
        }
    }
}
