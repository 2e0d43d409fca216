/*
 * Runs a six-shot counter, shown as a buff, in front of two shooting skills: the last remaining
 * bullet uses lastBulletSkill and every other shot uses standardBulletSkill. Each successful shot
 * decrements the counter and restarts a 5 second reload timer that refills it to six, so reloading
 * happens after a pause in firing rather than only when empty. Cold eye, driven from outside,
 * fills the counter and stops shots from spending bullets until EndColdEye leaves one bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletCounterSkill : BaseSkill
{
    /// <summary>
    /// Indexed by bullet count 0 to 6, plus index 7 for the cold-eye icon, so it needs at least
    /// eight sprites.
    /// </summary>
    [SerializeField] List<Sprite> bulletCountSprites = new List<Sprite>();
    [SerializeField] BaseSkill standardBulletSkill;
    [SerializeField] BaseSkill lastBulletSkill;
    string buffId = "coolBullet";
    float reloadCooldown = 5f;
    public System.Action OnReloadStart;
    public System.Action OnReloadEnd;

    bool coldEyeActive = false;

    private EntityController entityController;
    private BuffController buffController;
    private AttributeController attributeController;

    GenericCounterBuff counterBuff;

    private Coroutine reloadCoroutine;

    void Awake()
    {
        entityController =    gameObject.GetComponentPlugged<EntityController>();
        buffController =      gameObject.GetComponentPlugged<BuffController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    protected override void Start()
    {
        base.Start();

        counterBuff = new GenericCounterBuff(6, buffId, bulletCountSprites[6]) { RemoveOnZero = false };
        buffController.ReceiveBuff(counterBuff, entityController);
    }

    private void OnEnable()
    {
        CombatSpawner.Instance.OnEndWave += ForceReload;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnEndWave -= ForceReload;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;
        // Null until Start creates the buff.
        if (counterBuff == null)
            return false;

        int newCounter = counterBuff.counter;
        // At zero every shot fails until the reload refills the counter.
        if (newCounter <= 0)
            return false;

        var skillRef = newCounter == 1 ? lastBulletSkill : standardBulletSkill;

        // The inner skill's cooldown is discarded; this skill always reports 0.
        var skillSuccess = skillRef.TrySkill(out float skillCD);

        if (!skillSuccess)
            return false;

        if (coldEyeActive)
            return true;

        newCounter--;
        counterBuff.SetValue(newCounter, true);
        counterBuff.ChangeSprite(bulletCountSprites[newCounter]);

        if (reloadCoroutine != null)
            StopCoroutine(reloadCoroutine);

        reloadCoroutine = StartCoroutine(ReloadDelay());
        return true;
    }

    IEnumerator ReloadDelay()
    {
        // Fires after every shot, since each shot restarts this coroutine.
        OnReloadStart?.Invoke();
        yield return new WaitForSeconds(reloadCooldown);

        counterBuff.SetValue(6, true);
        counterBuff.ChangeSprite(bulletCountSprites[6]);
        OnReloadEnd?.Invoke();
    }

    void ForceReload()
    {
        if (reloadCoroutine != null)
            StopCoroutine(reloadCoroutine);

        coldEyeActive = false;
        counterBuff.SetValue(6, true);
        counterBuff.ChangeSprite(bulletCountSprites[6]);
        OnReloadEnd?.Invoke();
    }

    public void ActivateColdEye()
    {
        coldEyeActive = true;

        if (reloadCoroutine != null)
            StopCoroutine(reloadCoroutine);

        counterBuff.SetValue(6, true);

        counterBuff.ChangeSprite(bulletCountSprites[7]);
    }

    /// <summary>
    /// Leaves exactly one bullet, so the next shot uses lastBulletSkill and starts a reload.
    /// </summary>
    public void EndColdEye()
    {
        counterBuff.SetValue(1, true);
        counterBuff.ChangeSprite(bulletCountSprites[1]);
        coldEyeActive = false;
    }
}
