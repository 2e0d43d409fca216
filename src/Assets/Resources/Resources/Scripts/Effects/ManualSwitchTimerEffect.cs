/*
 * Flips two lists of switches for a limited time. On activation, turnOn switches go on and turnOff
 * switches go off. After duration seconds, both lists are reversed. One coroutine handle is kept,
 * so a new activation restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManualSwitchTimerEffect : EffectBase
{
    [SerializeField]
    private float duration = 3;
    [SerializeField]
    private List<ManualSwitchLegoSkill> turnOn = new List<ManualSwitchLegoSkill>();
    [SerializeField]
    private List<ManualSwitchLegoSkill> turnOff = new List<ManualSwitchLegoSkill>();

    private Coroutine timerRoutine;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // Stopping the earlier run first keeps an old timer from reverting the switches partway
        // through a newer activation.
        if (timerRoutine != null)
            StopCoroutine(timerRoutine);

        timerRoutine = StartCoroutine(Timer());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    private IEnumerator Timer()
    {
        turnOn.ForEach(x => x.SetState(true));
        turnOff.ForEach(x => x.SetState(false));

        // A negative duration makes the change permanent, because the coroutine ends before the
        // revert.
        if (duration < 0) yield break;

        yield return new WaitForSeconds(duration);

        turnOn.ForEach(x => x.SetState(false));
        turnOff.ForEach(x => x.SetState(true));
    }
}
