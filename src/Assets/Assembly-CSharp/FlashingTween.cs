/*
 * Flashes a sprite and then hides it. After a third of delay, it toggles between clear and the
 * original colour for the remaining two thirds. Each half-cycle lasts a quarter of the time left,
 * so the flashes speed up.
 */
using System.Collections;
using UnityEngine;

public class FlashingTween : MonoBehaviour
{
    [SerializeField]
    private float delay = 2f;

    private SpriteRenderer spriteRenderer;

    private void Awake() => spriteRenderer = gameObject.GetComponentPlugged<SpriteRenderer>();

    private IEnumerator Start()
    {
        float third = delay / 3;

        yield return new WaitForSeconds(third);

        // Example: delay 2 waits 0.67 s, then hides 0.33 s, shows 0.33 s, hides 0.17 s, shows 0.17
        // s, and so on until past lastTime.
        float lastTime = Time.time + (delay - third);
        Color originalColor = spriteRenderer.color;

        while (Time.time < lastTime)
        {
            float tickDelay = lastTime - Time.time;
            spriteRenderer.color = Color.clear;

            yield return new WaitForSeconds(tickDelay / 4f);

            spriteRenderer.color = originalColor;

            yield return new WaitForSeconds(tickDelay / 4f);
        }

        // Ends hidden whatever state the last cycle left.
        spriteRenderer.color = Color.clear;
    }
}
