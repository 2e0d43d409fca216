/*
 * Each frame, sets a sprite's alpha from the mouse's world distance to a target transform. The
 * sprite is fully transparent inside distanceMin, and otherwise the alpha is distance divided by
 * distanceMax. The component disables itself once the target is gone.
 */
using UnityEngine;
using Utility;

public class FadeMouseDistance : MonoBehaviour
{
    [SerializeField]
    float distanceMax;
    [SerializeField]
    float distanceMin;
    [SerializeField]
    Transform kingTransform;
    [SerializeField]
    SpriteRenderer renderer;

    void Update()
    {
        if(!kingTransform)
        {
            enabled = false;
            return;
        }

        float dist = Vector3.Distance(Helper.GetMouseWorldPosition(), kingTransform.position);
        if(dist < distanceMin)
        {
            SetRenderAlpha(0);
            return;
        }
        // With a distanceMax of 10, a distance of 5 gives an alpha of 0.5.
        SetRenderAlpha(dist / distanceMax);
    }

    void SetRenderAlpha(float value)
    {
        Color old = renderer.color;
        old.a = value;
        renderer.color = old;
    }
}
