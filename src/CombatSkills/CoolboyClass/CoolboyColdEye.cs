/*
 * Starts a six-second cold eye on the bullet counter, also triggers nextSkill, and afterwards puts
 * cooldownLego on cooldown. The skill stays locked until cooldownLego reports a reset, not just
 * until the six seconds end.
 */
using System.Collections;
using UnityEngine;

public class CoolboyColdEye : BaseSkill
{
    [SerializeField] private BulletCounterSkill bulletCounterSkill;
    [SerializeField] private CooldownLegoSkill cooldownLego;

    [SerializeField] private BaseSkill nextSkill;

    private bool isOnCooldown;

    private Coroutine endRef;

    private void OnEnable()
    {
        cooldownLego.OnCooldownReset += OnCooldownReset;
        CombatSpawner.Instance.OnEndWave += Cancel;
    }

    private void OnDisable()
    {
        cooldownLego.OnCooldownReset -= OnCooldownReset;
        CombatSpawner.Instance.OnEndWave -= Cancel;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        if (isOnCooldown)
            return false;

        isOnCooldown = true;

        bulletCounterSkill.ActivateColdEye();
        endRef = StartCoroutine(EndColdEye());

        nextSkill.TrySkill(out float _);

        return true;
    }

    IEnumerator EndColdEye()
    {
        yield return new WaitForSeconds(6f);
        bulletCounterSkill.EndColdEye();
        cooldownLego.EnterCooldown();
        endRef = null;
    }

    /// <summary>
    /// At wave end a running cold eye is cut short and the cooldown starts at once. EndColdEye is
    /// not called here; BulletCounterSkill clears its own cold-eye state on the same wave-end
    /// event.
    /// </summary>
    void Cancel()
    {
        if (endRef != null)
        {
            StopCoroutine(endRef);
            cooldownLego.EnterCooldown();
            endRef = null;
        }
    }

    void OnCooldownReset()
    {
        isOnCooldown = false;
    }
}
