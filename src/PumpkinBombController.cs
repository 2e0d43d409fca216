/*
 * Scales the bomb up by finalSizeFactor over explosionDelay and blinks it during the last two
 * thirds, with ever shorter blinks. It then hides it and tries nextSkill.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class PumpkinBombController : MonoBehaviour
{
    [SerializeField] private float explosionDelay = 2;
    [SerializeField] private float finalSizeFactor = 2;

    [SerializeField] private BaseSkill nextSkill;

    private SpriteRenderer spriteRenderer;
    private EntityController entityController;

    private void Awake()
    {
        spriteRenderer = gameObject.GetComponentPlugged<SpriteRenderer>();
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private IEnumerator Start()
    {
        entityController.transform.DOScale(transform.localScale * finalSizeFactor, explosionDelay);

        var third = explosionDelay / 3;

        yield return new WaitForSeconds(third);

        // One third has already passed, so lastTime is the end of explosionDelay.
        var lastTime = Time.time + explosionDelay - third;

        var originalColor = spriteRenderer.color;

        while (Time.time < lastTime)
        {
            // Each cycle lasts half the remaining time. With a 2-second delay, 1.33 seconds remain
            // and the cycles take about 0.67, then 0.33, then 0.17 seconds.
            var tickDelay = lastTime - Time.time;

            spriteRenderer.color = Color.clear;
            yield return new WaitForSeconds(tickDelay / 4); //Blink
            spriteRenderer.color = originalColor;
            yield return new WaitForSeconds(tickDelay / 4); //Blink
        }

        spriteRenderer.color = Color.clear;
        nextSkill?.TrySkill(out _);
    }

}
