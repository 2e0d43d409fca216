/*
 * Casts nextSkill once, initialDelay seconds after Start; SetTimer, the IDelayedActivation entry
 * point, has to run before Start to change that delay.
 */
using System.Collections;
using UnityEngine;

public class CastOnStartLego : MonoBehaviour, IDelayedActivation
{
    public float initialDelay;
    [SerializeField]
    private BaseSkill nextSkill;

    public void SetTimer(float newDelay) {
        initialDelay = newDelay;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(initialDelay);
        nextSkill.TrySkill(out _);
    }
}
