/*
 * On every health change, tries one of two skills depending on whether health is strictly above
 * hpThreshold. At exactly the threshold, the below-or-equal skill is tried. A missing skill is
 * skipped, and cooldowns are discarded.
 */
using UnityEngine;

public class CastOnHealthChange : MonoBehaviour
{
    [SerializeField] private BaseSkill castOnAbove;
    [SerializeField] private BaseSkill castOnBelowEqual;
    [SerializeField] private float hpThreshold = .5f;

    private Health health;

    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
        health.OnChangedEvent += SplitDecision;
    }

    private void SplitDecision(float amountChanged)
    {
        if (health.GetPercentage() > hpThreshold)
        {
            castOnAbove?.TrySkill(out _);
        }
        else
        {
            castOnBelowEqual?.TrySkill(out _);
        }
    }
}
