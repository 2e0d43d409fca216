/*
 * Lets a unit revive one fallen party hero per wave. TrySkill picks a random ally whose entity is
 * gone, announces it with a localized floating phrase, and after the returned cooldown respawns
 * that hero and applies the effect list to it. A static queue shared by every instance reserves
 * heroes already pending, so two casters cannot pick the same one. The wave-end event clears the
 * once-per-wave flag.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using FM.FloatingText;
using Lean.Localization;

public class RessurectionSkill : BaseSkill
{
    [SerializeField] List<EffectBase> effects = new List<EffectBase>();
    [SerializeField] List<string> phrases = new List<string>() { "You are not done!", "Emerald Light, guide us!", "Not yet!"};
    float resDelay = 4f;
    private bool resUsed;
    /// <summary>
    /// Guards OnEnable so that the first enable, which runs before Start, does not subscribe twice.
    /// </summary>
    private bool started;
    /// <summary>
    /// Shared across all instances. Entries are matched by tuple value equality and are removed
    /// when the revive completes or the reserving component is disabled.
    /// </summary>
    static List<(int heroIdentity, HeroDataRework heroData, EntityController entity)> onRespawnQueue = new List<(int heroIdentity, HeroDataRework heroData, EntityController entity)>();

    private EntityController entityController;
    private AttributeController attributeController;
    private PartyController partyController;
    private GraphicsContainer graphicsContainer;

    (int heroIdentity, HeroDataRework heroData, EntityController entity)? resHeroRef;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        partyController = PartyController.Instance;
    }

    protected override void Start()
    {
        base.Start();
        started = true;
        CombatSpawner.Instance.OnEndWave += EndWave;
    }

    void OnEnable()
    {
        if (started) CombatSpawner.Instance.OnEndWave += EndWave;
    }

    void OnDisable()
    {
        CombatSpawner.Instance.OnEndWave -= EndWave;
        if (resHeroRef.HasValue)
            onRespawnQueue.Remove(resHeroRef.Value);
    }

    void EndWave()
    {
        resUsed = false;
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0f;

        if (resUsed)
            return false;

        List<(int heroIdentity, HeroDataRework heroData, EntityController entity)> candidates = new List<(int heroIdentity, HeroDataRework heroData, EntityController entity)>();
        // An ally counts as dead when its entity reference is null or destroyed.
        foreach ((int heroIdentity, HeroDataRework heroData, EntityController entity) alyData in partyController.PartyPairingList)
        {
            if(!alyData.entity)
                candidates.Add(alyData);
        }

        foreach ((int heroIdentity, HeroDataRework heroData, EntityController entity) queuedjob in onRespawnQueue)
            candidates.Remove(queuedjob);

        if (candidates.IsEmpty())
            return false;

        // Reserved before the delay so that other casters during the wait skip this hero.
        resHeroRef = candidates.Random();
        onRespawnQueue.Add(resHeroRef.Value);

        FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo
        {
            Color = graphicsContainer.MainColor,
            Lifetime = 2f,
            Speed = 1f,
            Size = 6,
            Text = LeanLocalization.GetTranslationText(phrases.Random()),
            Position = transform.position,
        },
        false);

        resUsed = true;
        // The base of resDelay + 1, which is 5 seconds, is scaled by the caster's attributes; the
        // same value serves as both the returned cooldown and the revive delay.
        cooldown = attributeController.CalculateCooldown(resDelay + 1f);
        StartCoroutine(Delay(cooldown));
        return true;
    }

    IEnumerator Delay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (!partyController)
            yield break;

        var spawnEntity = partyController.SpawnHeroAtPosition(resHeroRef.Value.heroIdentity, resHeroRef.Value.heroData);
        
        foreach (var e in effects)
        {
            // Attributes are loaded into each effect just before it is applied, so the revive uses
            // the caster's current values.
            e.LoadAttributes(attributeController);
            e.Activate(spawnEntity, entityController);
        }

        onRespawnQueue.Remove(resHeroRef.Value);
        resHeroRef = null;
    }
}
