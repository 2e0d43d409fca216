/*
 * Sets the alpha of a background SpriteRenderer from a devotion level between 0 and 1. A static
 * Instance gives other code access to it. The context-menu items step the level by 0.1 and reapply
 * it, while SetDevotion writes an alpha straight from its argument.
 */
using UnityEngine;

public class ChangeAlphaBasedOnDevotion : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 1f)]
    private float devotionLevel = 0.5f;

    [SerializeField]
    private SpriteRenderer background;

    public static ChangeAlphaBasedOnDevotion Instance;

    private void Awake()
    {
        Instance = this;
    }
    private void UpdateAlpha()
    {
        var color = background.color;
        // The clamp matters because DevotionUp and DevotionDown can push devotionLevel past the
        // inspector range; for example 0.95 + 0.1 = 1.05 still gives alpha 1.
        color.a = Mathf.Clamp(devotionLevel, 0, 1);

        background.color = color;
    }

    [ContextMenu("Devotion Up")]
    public void DevotionUp()
    {
        devotionLevel += 0.1f;
        UpdateAlpha();
    }

    [ContextMenu("Devotion Down")]
    public void DevotionDown()
    {
        devotionLevel -= 0.1f;
        UpdateAlpha();
    }

    /// <summary>
    /// Clamps value into 0–1 for the alpha only; devotionLevel keeps its stored value, so a later
    /// DevotionUp or DevotionDown steps from that stored level.
    /// </summary>
    public void SetDevotion(float value)
    {
        var color = background.color;
        color.a = Mathf.Clamp(value, 0, 1);

        background.color = color;
    }
}
