/*
 * Keeps one CupidOnHit instance parented to the unit that TargetPartyInverseSkill reports as this
 * hero's partner, rebuilding it when the partner changes. The damage per stack follows this unit's
 * "ap" attribute. Stacks are granted at start (6), when a pair forms (1, or 4 for a boss) and at
 * each wave end (10), all capped by CupidOnHit. Start waits one frame before the first partner
 * lookup and only then subscribes to hero spawns. OnDisable undoes that subscription along with
 * the ones made in Awake.
 */
using System.Collections;
using UnityEngine;

public class CupidUltArrowLoader : MonoBehaviour
{
    [SerializeField] private CupidOnHit cupidOnHitRef;
    [SerializeField] private AttributeValue baseValue = new AttributeValue(0, 50);
    [SerializeField] private TargetPartyInverseSkill targetPartyInverse;
    private AttributeController attributeController;
    private CupidOnHit cupidOnHit;
    private EntityController lastPartner;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        attributeController.OnAttributeChange += OnHealPowerChange;

        CombatSpawner.Instance.OnEndWave += WaveEnd;
    }

    private void OnDisable()
    {
        attributeController.OnAttributeChange -= OnHealPowerChange;
        CombatSpawner.Instance.OnEndWave -= WaveEnd;

        if (PartyController.Instance)
            PartyController.Instance.OnHeroSpawn -= UpdatePartner;
    }

    private IEnumerator Start()
    {
        yield return null;
        OnHealPowerChange();
        UpdatePartner(true);

        cupidOnHit?.GainStacks(6);

        if (PartyController.Instance)
            PartyController.Instance.OnHeroSpawn += UpdatePartner;
    }

    public void PairFormed(bool isBoss)
    {
        // Passing null selects the EntityController overload, which runs a non-forced partner
        // update.
        if (lastPartner == null) UpdatePartner(null);
        cupidOnHit?.GainStacks(isBoss ? 4 : 1);
    }

    private void WaveEnd()
    {
        cupidOnHit?.GainStacks(10);
    }

    private void OnHealPowerChange()
    {
        OnHealPowerChange("ap");
    }

    private void OnHealPowerChange(string attKey = "ap")
    {
        if (attKey != "ap") return;

        if (!cupidOnHit)
            return;

        var ap = new AttributeValue(attributeController.GetAttribute("ap")).Value;
        // A Mult of 50 with ap 10 gives 70 per stack.
        var dmg = baseValue.Mult + ap * 2;
        cupidOnHit.SetExtraDamage(new AttributeValue(0, dmg));
    }

    private void UpdatePartner(EntityController spawnedHero = null)
    {
        UpdatePartner(false);
    }

    private void UpdatePartner(bool forceNew)
    {
        var partner = targetPartyInverse.GetPartner();
        if (partner == lastPartner && !forceNew)
            return;

        // Zeroing the damage first takes the old instance's stacked bonus off the old partner
        // before that instance is destroyed.
        if (cupidOnHit)
        {
            cupidOnHit.SetExtraDamage(new AttributeValue());
            Destroy(cupidOnHit.gameObject);
        }
        cupidOnHit = null;
        lastPartner = partner;
        if (lastPartner == null) return;

        // The new instance is created under the partner, activated, and then given the current
        // ap-based damage.
        cupidOnHit = Instantiate(cupidOnHitRef, lastPartner.transform);
        cupidOnHit.gameObject.SetActive(true);
        OnHealPowerChange();
    }
}
