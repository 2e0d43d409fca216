/*
 * Keeps a sprite visible while activations keep arriving. Each one sets full alpha and restarts a
 * countdown that holds for holdDelay and then fades to zero over fadeDelay with DOTween. With 0.5
 * and 0.5, the sprite is gone 1 s after the last activation.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FadeWhenInactive : EffectBase
{
    [SerializeField] float holdDelay = .5f;
    [SerializeField] float fadeDelay = .5f;
    [SerializeField] SpriteRenderer spriteRenderer;
    
    Coroutine turnOffRoutine;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (turnOffRoutine is not null)
            StopCoroutine(turnOffRoutine);

        var newColor = spriteRenderer.color;
        newColor.a = 1f;
        spriteRenderer.color = newColor; 

        turnOffRoutine = StartCoroutine(TurnOff());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }

    IEnumerator TurnOff()
    {
        // Runs inside Activate before the first yield, so a fade left running from the last
        // countdown is killed before it can override the alpha just set.
        spriteRenderer.DOKill();
        yield return new WaitForSeconds(holdDelay);
        spriteRenderer.DOFade(0f, fadeDelay);
    }
}
