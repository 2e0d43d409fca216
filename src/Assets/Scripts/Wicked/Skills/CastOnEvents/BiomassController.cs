/*
 * Holds a biomass pool capped at maxBiomass and shows its fill ratio on the entity's casting bar,
 * turning the bar red when full. Gains are clamped at the cap, and spending is all-or-nothing.
 */
using UnityEngine;

public class BiomassController : MonoBehaviour
{
    [SerializeField] private float maxBiomass = 100;

    private float currentBiomass;
    private CastingBar castingBar;

    private void Awake()
    {
        castingBar = GetComponent<CastingBar>();
    }

    public void GainBiomass(float value)
    {
        // Once the pool is full, further gains are ignored and the bar is not refreshed.
        if (currentBiomass >= maxBiomass)
        {
            return;
        }

        currentBiomass = Mathf.Min(currentBiomass + value, maxBiomass);
        UpdateCastingBar();
    }

    public bool HasEnoughBiomass(float value)
    {
        return value <= currentBiomass;
    }

    public bool TryConsumeBiomass(float value)
    {
        if (!HasEnoughBiomass(value))
        {
            return false;
        }

        currentBiomass -= value;
        UpdateCastingBar();
        return true;
    }

    private void UpdateCastingBar()
    {
        var ratio = currentBiomass / maxBiomass;
        castingBar.SetValue(ratio);
        // Exact equality works because gains clamp to exactly maxBiomass. For example, 90 + 25
        // clamps to 100, giving a ratio of 1.
        castingBar.SetColor(ratio == 1 ? Color.red : Color.white);
    }
}
