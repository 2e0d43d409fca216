/*
 * Outside boss fights, restarts a timer at the start of each wave. After suddenDeathStart seconds
 * it tries the sudden-death skill, then retries every suddenDeathDelay seconds until the next wave
 * restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuddenDeathOperator : MonoBehaviour
{
    [SerializeField] private BaseSkill suddenDeathSkill;
    [SerializeField] private float suddenDeathStart = 30;
    [SerializeField] private float suddenDeathDelay = 5;
    private Coroutine suddenDeathRoutine;

    private void Awake()
    {
        // In a boss fight the object is destroyed here, before Start can subscribe.
        if (CombatManager.Instance.BossFight) { Destroy(gameObject); }
    }

    void Start()
    {
        CombatSpawner.Instance.OnStartWave += Reset;
    }

    private void Reset()
    {
        // Stopping the previous loop keeps only one repeating loop running.
        if (suddenDeathRoutine != null) StopCoroutine(suddenDeathRoutine);
        suddenDeathRoutine = StartCoroutine(SuddenDeath());
    }

    IEnumerator SuddenDeath()
    {
        yield return new WaitForSeconds(suddenDeathStart);
        while (true)
        {
            suddenDeathSkill.TrySkill(out _);
            yield return new WaitForSeconds(suddenDeathDelay);
        }
    }
}
