/*
 * Runs an entity's skills in a coroutine loop: each pass tries the registered skills in priority
 * order, and the first one that fires sets a cooldown wait before the scan restarts from the top.
 * RegisterSkill keeps the list sorted, and Stop, Refresh and the removal methods halt or restart
 * the loop and notify listeners. Locked blocks Stop and Refresh but not the direct StopCoroutine
 * in the removal methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;

public class SkillController : MonoBehaviour
{
    private readonly List<BaseSkill> activeSkills = new();

    [SerializeField] private bool startOn = true;

    public bool Locked = false;
    public Action OnStop;
    public Action<bool> OnRefresh;
    private Coroutine runningCoroutine;
    private GraphicsContainer graphicContainer;
    /// <summary>
    /// When the current cooldown ends; a soft Refresh waits out the rest of it instead of firing at
    /// once.
    /// </summary>
    private float nextTime = 0;

    private void Awake()
    {
        graphicContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void Start()
    {
        if (startOn) runningCoroutine = StartCoroutine(SkillLoop(true));
    }

    public void Stop()
    {
        if (Locked) return;
        if (runningCoroutine != null) StopCoroutine(runningCoroutine);
        graphicContainer?.StopAttack();
        OnStop?.Invoke();
    }

    public void Refresh(bool hardRefresh = true)
    {
        // Returns early for inactive objects, which cannot start coroutines.
        if (Locked || !gameObject.activeSelf) return;
        if (runningCoroutine != null) StopCoroutine(runningCoroutine);
        runningCoroutine = StartCoroutine(SkillLoop(hardRefresh));
        graphicContainer?.StartAttack();
        OnRefresh?.Invoke(hardRefresh);
    }

    public void RegisterSkill(BaseSkill skill)
    {
        // Inserts after every skill with equal or higher priority, so higher priority runs first
        // and ties keep registration order. Example: priorities 5, 3, 3 and a new 3 gives index 3.
        var index = 0;
        for (var i = 0; i < activeSkills.Count; i++)
        {
            if (activeSkills[i].Priority < skill.Priority)
            {
                break;
            }

            index = i + 1;
        }

        activeSkills.Insert(index, skill);
    }

    public void RemoveSkill(BaseSkill skill)
    {
        if (runningCoroutine != null) StopCoroutine(runningCoroutine);
        Stop();
        activeSkills.Remove(skill);
        Refresh();
    }

    public void RemoveAllSkills()
    {
        if (runningCoroutine != null) StopCoroutine(runningCoroutine);
        Stop();
        activeSkills.Clear();
        Refresh();
    }

    private IEnumerator SkillLoop(bool hardRefresh = true)
    {
        // Skips one frame before the first attempt.
        yield return null;
        if (!hardRefresh && nextTime > Time.time)
        {
            yield return new WaitForSeconds(nextTime - Time.time);
        }

        while (true)
        {
            foreach (var skill in activeSkills)
            {
                // Only the first skill that fires counts; the break restarts the scan at the
                // highest priority after its cooldown.
                if (!skill.TrySkill(out var cooldown)) continue;
                nextTime = Time.time + cooldown;
                yield return new WaitForSeconds(cooldown);
                break;
            }

            // Waits a frame when nothing fired, so the loop never spins within one frame.
            yield return null;
        }
    }
}
