/*
 * Switches skills between in-combat and out-of-combat states based on Health change events. A
 * positive change fires enterCombatSkill and restarts a timer. When the timer finishes without a
 * newer positive change, outOfCombatSkill fires. Start either fires outOfCombatSkill after one
 * frame or starts the timer.
 */
using System.Collections;
using UnityEngine;

public class OutOfCombatLego : MonoBehaviour
{
    [SerializeField] private float offCombatDelay = 3;
    [SerializeField] private bool startOffCombat;

    [SerializeField] private BaseSkill enterCombatSkill;
    [SerializeField] private BaseSkill outOfCombatSkill;

    private Health health;
    private Coroutine coroutineRef;

    private void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
    }

    private IEnumerator Start()
    {
        health.OnChangedEvent += DamageTaken;

        if (startOffCombat)
        {
            yield return null;
            outOfCombatSkill.TrySkill(out _);
        }
        else ResetTimer();
    }
    
    void DamageTaken(float value)
    {
        // Only positive change values count, and zero or negative ones are ignored.
        if (value <= 0) return;
        
        enterCombatSkill.TrySkill(out _);
        ResetTimer();
    }
    
    void ResetTimer()
    {
        // Only the latest timer survives. With a delay of 3 and changes at 0 and 2 seconds,
        // outOfCombatSkill fires at 5.
        if (coroutineRef != null) StopCoroutine(coroutineRef);
        coroutineRef = StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(offCombatDelay);
        outOfCombatSkill.TrySkill(out _);
    }
}
