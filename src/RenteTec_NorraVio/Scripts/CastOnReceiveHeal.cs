/*
 * Tries nextSkill whenever Health reports a change; positive changes return early, so only zero or
 * negative changes trigger it.
 */
using Data;
using UnityEngine;
using Utility;

public class CastOnReceiveHeal : MonoBehaviour
{
    [SerializeField] private BaseSkill nextSkill;

    private Health health;

    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
    }

    private void OnEnable()
    {
        health.OnChangedEvent += OnChange;
    }

    private void OnDisable()
    {
        health.OnChangedEvent -= OnChange;
    }

    private void OnChange(float change)
    {
        if(change > 0f)
            return;
        
        nextSkill.TrySkill(out var _);
    }
}
