/*
 * Builds up charge from damage reported by an OnDamageController, capped at maxCharge, and lets
 * effects withdraw it. Every change updates the casting bar's fill and turns the bar red when it
 * is full.
 */
using UnityEngine;

public class PhylacteryCharge : MonoBehaviour
{
    [SerializeField] private OnDamageController onDamageController;
    [SerializeField] private float maxCharge = 30;
    [SerializeField] private float conversionFactor = .5f;

    private CastingBar castingBar;
    private float currentCharge;

    private void Awake()
    {
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
    }

    private void Start()
    {
        // Subscribes in Start, after Awake has already found the casting bar.
        onDamageController.OnDamageCaused += AddCharge;
    }

    private void AddCharge(float damage)
    {
        // Example: 40 damage at factor 0.5 adds 20; starting from 15 that would be 35, which is
        // capped to 30.
        currentCharge = Mathf.Min(currentCharge + (damage * conversionFactor), maxCharge);
        UpdateCastingBar();
    }

    public float GetCurrentCharge()
    {
        return currentCharge;
    }

    /// <summary>
    /// Returns the amount actually withdrawn: the full request if enough is stored, otherwise
    /// everything left. Example: with 3 stored and 5 requested, it returns 3 and leaves 0.
    /// </summary>
    public float TryGetCharge(float required)
    {
        if (currentCharge >= required)
        {
            currentCharge -= required;
            UpdateCastingBar();
            return required;
        }

        float result = currentCharge;    
        currentCharge = 0;
        UpdateCastingBar();
        return result;
    }

    private void UpdateCastingBar()
    {
        castingBar.SetValue(currentCharge / maxCharge);
        // Exact equality works here because Mathf.Min stores maxCharge itself when the cap
        // applies.
        castingBar.SetColor(currentCharge == maxCharge ? Color.red : Color.white);
    }

}
