/*
 * Carries a thrown boulder on a SmartProjectile and puts it back into play when the projectile's
 * effect activates. SetUp, called by the loader as the projectile fires, copies the boulder's look
 * and targeter onto the projectile. Activate then moves the boulder to the projectile's clamped
 * position and triggers it, except when the boulder is a rock that hit a target.
 */
using UnityEngine;
using Utility;

public class CyclopsBoulderProjectile : EffectBase
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private ManualSwitchLegoEffect manualSwitch;
    [SerializeField]
    private BaseSkill destructionFXSkill;

    private CyclopsBoulderController loadedBoulder;
    private SmartProjectile smartProjectile;

    private void Awake()
    {
        smartProjectile = gameObject.GetComponentPlugged<SmartProjectile>();
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!loadedBoulder)
            return;

        // A rock that strikes an actual target is not restored here; only an activation with a
        // null target brings it back.
        if (loadedBoulder.IsRock && target)
            return;

        RestoreBoulder();
    }

    private void RestoreBoulder()
    {
        // Clamping keeps the restored boulder on screen even if the projectile ended outside it.
        loadedBoulder.transform.position = CombatSpawner.ClampToScreenStatic(transform.position);
        loadedBoulder.gameObject.SetActive(true);
        loadedBoulder.Trigger();
        // Clearing the reference means a later activation returns early instead of restoring
        // twice.
        loadedBoulder = null;
    }

    public override void LoadAttributes(AttributeController attributeController) { }

    public void SetUp(CyclopsBoulderController cyclopsBoulder)
    {
        loadedBoulder = cyclopsBoulder;
        spriteRenderer.sprite = loadedBoulder.SpriteRenderer.sprite;
        spriteRenderer.material = loadedBoulder.SpriteRenderer.material;
        smartProjectile.ChangeTargeter(loadedBoulder.GetTargeter());

        if (!loadedBoulder.IsRock)
            manualSwitch.SetState(false);

        loadedBoulder.Grabbed();
    }
}
