/*
 * Singleton that runs the sun clock: a looping coroutine steps through four phases and broadcasts
 * each new phase through OnSunTimeChange, which other sun clock components subscribe to. On Start
 * it places a clock visual under the end game display. Unless its entity is on team 1 or the wave
 * is elite, it destroys itself and that visual when the wave ends. It also tracks level 3
 * registers to create or remove a tips panel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SunClockManager : MonoBehaviour
{
    private List<SunClockLevel3Register> registers = new List<SunClockLevel3Register>();
    [SerializeField]
    private GameObject visualClockPrefab;

    [SerializeField]
    private SunClockTips sunClockTips;
    private SunClockTips tipsObj;

    private GameObject clockRef;

    public static SunClockManager Instance;
    public Action<int> OnSunTimeChange;

    /// <summary>
    /// Length of one cycle in seconds. SunCycle splits it into phases lasting 2, 2, 4, 2 and 2
    /// seconds.
    /// </summary>
    private float cycleTime = 12;

    private int currentSunTime = 0;
    private float timeStartCycle;

    /// <summary>
    /// Team of the entity on this object, or -1 when there is none. Team 1 adds a start delay and
    /// keeps the manager alive past the wave's end.
    /// </summary>
    private int originalTeam = -1;

    private bool ready = false;
    private bool started;

    private void Awake()
    {
        // A second manager destroys itself, so the first instance and its phase timing stay in
        // place.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        var entity = gameObject.GetComponentPlugged<EntityController>();

        if (entity)
        {
            originalTeam = entity.Team;
        }

        Instance = this;
        // Detaching from the parent means destroying that parent no longer takes the manager with
        // it.
        transform.SetParent(null);
    }

    private void Start()
    {
        if (EndGameDisplay.Instance)
        {
            clockRef = Instantiate(visualClockPrefab, EndGameDisplay.Instance.transform);
            clockRef.SetActive(true);
            clockRef.transform.SetSiblingIndex(0);
        }

        StartCoroutine(SunCycle());

        started = true;
        // Only a manager whose entity is not on team 1, in a non-elite wave, is tied to the wave's
        // end.
        if (originalTeam != 1 && !CombatSpawner.Instance.IsElite())
        {
            CombatSpawner.Instance.OnEndWave += DestroyOnWaveEnd;
        }
    }

    private void OnEnable()
    {
        if (started && originalTeam != 1 && !CombatSpawner.Instance.IsElite())
        {
            CombatSpawner.Instance.OnEndWave += DestroyOnWaveEnd;
        }
    }

    private void OnDisable()
    {
        if (originalTeam != 1 && !CombatSpawner.Instance.IsElite())
        {
            CombatSpawner.Instance.OnEndWave -= DestroyOnWaveEnd;
        }
    }

    private void DestroyOnWaveEnd()
    {
        // Instance is cleared so a manager created in a later wave passes the singleton check in
        // Awake.
        Instance = null; 
        Destroy(clockRef);
        Destroy(gameObject);
    }

    public void RegisterLevel3(SunClockLevel3Register register, bool add)
    {
        if (add) registers.Add(register);
        else registers.Remove(register);

        // The panel is removed when the last register leaves. It is created, under the combat
        // canvas pivot, only on an add when none exists.
        if (registers.IsEmpty() && tipsObj)
        {
            Destroy(tipsObj.gameObject);
        }
        else if (!registers.IsEmpty() && !tipsObj && add)
        {
            tipsObj = Instantiate(sunClockTips, CombatCanvas.Pivot);
        }
    }

    public int GetSunTime() => currentSunTime;
    public float GetCycleProgress()
    {
        if (!ready) return 0;

        // Fraction of the current cycle elapsed, from 0 toward 1; for example, 3 seconds in gives
        // 3 / 12 = 0.25. It is 0 until the first cycle starts.
        return (Time.time - timeStartCycle) / cycleTime;
    }

    private IEnumerator SunCycle()
    {
        // With cycleTime 12, solsticeTime is 4 and neutralTime is 2.
        float solsticeTime = cycleTime / 3;
        float neutralTime = cycleTime / 6;

        // The starting phase 0 is not broadcast, so listeners read it through GetSunTime.
        currentSunTime = 0;

        // For team 1 the first cycle is delayed by 4 / 2 + 4 = 6 seconds, during which progress
        // reads 0.
        if (originalTeam == 1)
        {
            yield return new WaitForSeconds(solsticeTime / 2 + 4);
        }

        ready = true;

        while (true)
        {
            // Each cycle starts halfway through dawn. Phases change at 2, 4, 8 and 10 seconds, and
            // the last 2 seconds of dawn close the cycle at 12.
            timeStartCycle = Time.time;

            yield return new WaitForSeconds(solsticeTime / 2);

            currentSunTime = 1;
            OnSunTimeChange?.Invoke(currentSunTime);

            yield return new WaitForSeconds(neutralTime);

            currentSunTime = 2;
            OnSunTimeChange?.Invoke(currentSunTime);

            yield return new WaitForSeconds(solsticeTime);

            currentSunTime = 3;
            OnSunTimeChange?.Invoke(currentSunTime);

            yield return new WaitForSeconds(neutralTime);

            currentSunTime = 0;
            OnSunTimeChange?.Invoke(currentSunTime);

            yield return new WaitForSeconds(solsticeTime / 2);
        }
    }
}
