/*
 * A scene singleton that casts moveSkill on every player move input and switches between
 * activeSkill and deactiveSkill when koi charges cross 50. The static active flag makes each
 * crossing cast once: reaching 50 or more casts activeSkill, dropping below casts deactiveSkill,
 * and further values in the same range do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MythicKoiController : MonoBehaviour
{
    [SerializeField] BaseSkill moveSkill;
    [SerializeField] BaseSkill activeSkill;
    [SerializeField] BaseSkill deactiveSkill;

    static MythicKoiController Instance;

    /// <summary>
    /// Static and never reset in Awake, so the state carries over to later instances.
    /// </summary>
    static bool active = false;
    private void Awake()
    {
        Instance = this;
    }
    private IEnumerator Start()
    {
        // Subscribing to move input waits two frames after Start.
        yield return null;
        yield return null;
        PlayerInputMovement.OnPlayerMoveInput += Cast;
    }

    private void OnDisable()
    {
        PlayerInputMovement.OnPlayerMoveInput -= Cast;
    }

    private void Cast()
    {
        moveSkill.TrySkill(out _);
    }

    public static void SetCharges(float charges)
    {
        if (charges >= 50 && !active)
        {
            active = true;
            Instance.activeSkill.TrySkill(out _);
        }
        else if (charges < 50 && active)
        {
            active = false;
            Instance.deactiveSkill.TrySkill(out _);
        }
    }
}
