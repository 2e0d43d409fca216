/*
 * Casts nextSkill after offCombatDelay seconds with no damage taken and no listed combat skill
 * activated. Each such event restarts the countdown, and the countdown is not restarted after it
 * fires. With startOffCombat, it waits one frame and casts at once instead of starting the
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CastOnOutOfCombatLego : MonoBehaviour
{
    [SerializeField]
    private float offCombatDelay = 3f;
    [SerializeField]
    private List<BaseSkill> enterCombatSkills = new List<BaseSkill>();
    [SerializeField]
    private bool startOffCombat;
    [SerializeField]
    private BaseSkill nextSkill;
    private Health health;
    private Coroutine coroutineRef;

    void Awake() {
        health = gameObject.GetComponentPlugged<Health>();
    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        health.OnChangedEvent += DamageTaken;
        foreach(var skill in enterCombatSkills) {
            skill.OnSkillActivated += ResetTimer;
        }

        if(startOffCombat) {
            yield return null;
            nextSkill.TrySkill(out _);
            yield break;
        }
            ResetTimer();
    }

    void DamageTaken(float value) {
        // Only positive changes count as combat.
        if(value <= 0) { return; }
        ResetTimer();
    }

    void ResetTimer() {
        // The previous countdown is stopped first, so only one timer runs at a time.
        if(coroutineRef != null) {
            StopCoroutine(coroutineRef);
        }

        coroutineRef = StartCoroutine(Timer());
    }

    IEnumerator Timer() {
        yield return new WaitForSeconds(offCombatDelay);
        nextSkill.TrySkill(out _);
    }
}
