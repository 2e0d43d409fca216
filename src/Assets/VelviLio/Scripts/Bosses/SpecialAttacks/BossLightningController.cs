/*
 * Drives a lightning effect through its own material. Start runs two coroutines side by side: one
 * animates "_Glow" as a short flash, and the other raises "_FadeAmount" after a hold and then can
 * destroy the object.
 */
using System.Collections;
using UnityEngine;

public class BossLightningController : MonoBehaviour
{
    [SerializeField] private float fadeHold = 0.5f;
    [SerializeField] private float fadeDuration = 1;
    [SerializeField] private bool selfDestroy = true;

    private Renderer rend;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    private void Start()
    {
        StartCoroutine(Flash());
        StartCoroutine(FadeOut());
    }

    /// <summary>
    /// Glow climbs from 0 to 10 over 0.25 s, then restarts at 5 and falls to 0 over 0.15 s, so the
    /// flash ends about 0.4 s in, before the default 0.5 s fade hold.
    /// </summary>
    IEnumerator Flash()
    {
        float start = 0, flashDuration = 0.25f;
        while (start < flashDuration)
        {
            start += Time.deltaTime;
            rend.material.SetFloat("_Glow", 10f * (start / flashDuration));

            yield return null;
        }

        start = 0;
        float outFlashDuration = 0.15f;
        while (start < outFlashDuration)
        {
            start += Time.deltaTime;
            // Mathf.Max stops the last frame, where start passes the duration, from pushing glow
            // below 0.
            rend.material.SetFloat("_Glow", Mathf.Max(0, 5f * (1 - (start / outFlashDuration))));

            yield return null;
        }
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(fadeHold);

        float start = 0;
        while (start < fadeDuration)
        {
            start += Time.deltaTime;
            rend.material.SetFloat("_FadeAmount", start / fadeDuration);

            yield return null;
        }

        if (selfDestroy)
        {
            Destroy(this.gameObject);
        }
    }
}
