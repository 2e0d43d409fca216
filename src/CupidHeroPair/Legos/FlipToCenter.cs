/*
 * At Start, mirrors the sprite horizontally when the object sits right of the world origin and
 * vertically when it sits above it. Positions exactly at zero are not flipped.
 */
using UnityEngine;

public class FlipToCenter : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    
    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        if (transform.position.x > 0)
        {
            spriteRenderer.flipX = true;
        }

        if (transform.position.y > 0)
        {
            spriteRenderer.flipY = true;
        }
    }
}
