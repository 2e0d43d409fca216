/*
 * In Start, swaps the entity's body sprite. The Xmas skin is used when the "XmasEvent" PlayerPrefs
 * flag is 1; otherwise, after a JustKingRunVictory, the jkjk body and weapon sprites are used. The
 * Xmas branch returns early and leaves the weapon unchanged.
 */
using UnityEngine;

public class KingSpriteChanger : MonoBehaviour
{
    [SerializeField] private Sprite xmasSkin;
    [SerializeField] private Sprite jkjkSkin;
    [SerializeField] private Sprite jkjkWeaponSkin;

    private GraphicsContainer graphicsContainer;

    private void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void Start()
    {
        if (PlayerPrefs.GetInt("XmasEvent", 0) == 1)
        {
            graphicsContainer.BodySpriteRenderer.sprite = xmasSkin;
            return;
        }

        if (FunStuffProgression.JustKingRunVictory)
        {
            graphicsContainer.BodySpriteRenderer.sprite = jkjkSkin;
            graphicsContainer.SetOriginalWeaponSprite(jkjkWeaponSkin);
        }
    }
}
