/*
 * Drives the arena highlight sprites outside boss fights. Red and blue fade in on start, and each
 * deity change from DreekArenaBuffKingAux flashes the matching highlight and hides the rest. If no
 * change arrives within three seconds of subscribing, the neutral highlight flashes once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace WickedCustomScripts;

public class DreekHighlights : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer neutralHighlight;
    [SerializeField]
    private SpriteRenderer redHighlight;
    [SerializeField]
    private SpriteRenderer blueHighlight;

    private bool setUpFlag = true;

    private IEnumerator Start()
    {
        // In boss fights the object is destroyed, so no highlights or subscriptions exist there.
        if (CombatSpawner.Instance.IsBoss())
        {
            Destroy(gameObject);
            yield break;
        }

        redHighlight.gameObject.SetActive(true);
        blueHighlight.gameObject.SetActive(true);
        
        redHighlight.DOFade(1, 1f).From(0);
        blueHighlight.DOFade(1, 1f).From(0);

        yield return null;
        yield return null;
        DreekArenaBuffKingAux.Instance.OnChangeDeity += DeityChange;
        yield return new WaitForSeconds(3);
        if(setUpFlag)
            FadeIn(neutralHighlight);
    }

    private void DeityChange(int newGod)
    {
        switch (newGod)
        {
            case 0:
                FadeIn(neutralHighlight);
                break;
            case 1:
                FadeIn(redHighlight);
                break;
            case 2:
                FadeIn(blueHighlight);
                break;
        }
    }

    private void FadeIn(SpriteRenderer choosenRenderer)
    {
        // Clearing the flag stops the delayed neutral flash from replacing a deity change that
        // came first.
        setUpFlag = false;
        
        // Running tweens are killed before hiding, so an unfinished fade cannot keep changing a
        // hidden sprite. The chosen sprite then fades from opaque to invisible over one second.
        neutralHighlight.DOKill();
        redHighlight.DOKill();
        blueHighlight.DOKill();
        neutralHighlight.gameObject.SetActive(false);
        redHighlight.gameObject.SetActive(false);
        blueHighlight.gameObject.SetActive(false);

        choosenRenderer.gameObject.SetActive(true);
        choosenRenderer.DOFade(0f, 1f).From(1f);
    }
}
