/*
 * Charge indicator that shrinks a shader clip value over Duration. It then switches on wave and
 * shake, detaches from its parent and fades out through FadeAndDie.
 */
using System.Collections;
using UnityEngine;

public class DreekRedCleaveFill : MonoBehaviour
{
    [SerializeField] Renderer fillRenderer;
    [SerializeField] FadeAndDie fadeAndDie;

    public float Duration = 2f;

    private IEnumerator Start()
    {
        // Renderer.material gives this renderer its own material instance, so other renderers
        // sharing the material are untouched.
        var mat = fillRenderer.material;
        var starting = Time.time;
        // Example: Duration 2 shrinks for 1.85 s, from 0.5 down to about 0.04, and the 0.15 s wait
        // below ends at the 2 s mark.
        var ending = Time.time + Duration - 0.15f;

        while (Time.time < ending)
        {
            var current = Time.time - starting;
            var percentage = 1 - (current / Duration);
            
            // Be half because shader config
            percentage /= 2;

            mat.SetFloat("_ClipUvRight", percentage);

            yield return null;
        }

        yield return new WaitForSeconds(0.15f);

        mat.SetFloat("_WaveStrength", 15);
        mat.SetFloat("_ShakeUvSpeed", 2.5f);

        this.transform.SetParent(null);

        fadeAndDie.Activate();
    }
}
