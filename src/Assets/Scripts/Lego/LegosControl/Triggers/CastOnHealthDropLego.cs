/*
 * Casts nextSkill each time health falls past the next of breakpoints evenly spaced thresholds,
 * optionally once at Start as well. Reset sets the thresholds, and it runs again at each wave end
 * when resetOnWaveEnd is set. The started flag leaves the first subscription to Start and lets
 * later re-enables resubscribe.
 */
using UnityEngine;

public class CastOnHealthDropLego : MonoBehaviour
{
    [SerializeField]
    private bool castOnStart;
    [SerializeField]
    private int breakpoints;
    [SerializeField]
    private bool resetOnWaveEnd;
    [SerializeField]
    private BaseSkill nextSkill;
    private Health health;
    private float breakpointThreshold;
    private float nextStep;
    private bool started;

    void Awake() {
        health = gameObject.GetComponentPlugged<Health>();
    }

    void OnDisable() {
        health.OnChangedEvent -= OnChange;
        if(resetOnWaveEnd) {
            CombatSpawner.Instance.OnEndWave -= Reset;
        }
    }

    void Start() {
        if(castOnStart) {
            nextSkill.TrySkill(out _);
        }
        Reset();

        started = true;
        health.OnChangedEvent += OnChange;
        if(resetOnWaveEnd) {
            CombatSpawner.Instance.OnEndWave += Reset;
        }
    }

    void OnEnable() {
        if(!started) { return; }
        health.OnChangedEvent += OnChange;
        if(resetOnWaveEnd) {
            CombatSpawner.Instance.OnEndWave += Reset;
        }
    }

    void OnChange(float value) {
        // Changes of zero or less, and any change once the percentage is zero or lower, are
        // ignored.
        if(value <= 0f) { return; }
        if(health.GetPercentage() <= 0f) { return; }
        if(health.GetPercentage() > nextStep) { return; }
        nextSkill.TrySkill(out _);
        // Steps down past every threshold already crossed, so one large hit casts once. With 3
        // breakpoints the step is 0.25, and a drop from 1 to 0.4 moves nextStep from 0.75 through
        // 0.5 to 0.25.
        while(health.GetPercentage() <= nextStep) {
            nextStep -= breakpointThreshold;
        }
    }

    void Reset() {
        // With 0 breakpoints the step is 1 and nextStep is 0, so no drop above zero ever casts.
        breakpointThreshold = 1f/(breakpoints + 1f);
        nextStep = 1f - breakpointThreshold;
    }
}
