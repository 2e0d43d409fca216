/*
 * A damage-over-time buff that spreads between units. Activate hooks the host's death and incoming
 * buffs, starts a one-second Clock, spawns the spread effect and shows an icon. Each tick damages
 * the host, and every third tick copies the buff to nearby units that lack TheCure. On death the
 * buff spreads once more and tags the host "plagued"; receiving TheCure removes it. Stack merges
 * the incoming damage entries, keeping the strongest entry per key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThePlagueBuff : BuffBase
{
    /// <summary>
    /// Each entry is (source entity, index passed to ProgressManager or -1 for none, damage per
    /// tick).
    /// </summary>
    public List<(EntityController, int, float)> DamageList = new List<(EntityController, int, float)>();
    public Color OverrideDamageColor;
    public int PlagueTeam;
    public EffectBase SpreadFX;

    private BuffIcon icon;
    private float spreadRadius = 1.5f;
    private Coroutine clockCoroutine;
    private Health health;
    private EntityController entityController;
    private BuffController controller;
    private bool isFriendlyFire;
    private EffectBase spreadFXRef;

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        health = buffController.GetComponent<Health>();
        entityController = buffController.GetComponent<EntityController>();
        // A host on PlagueTeam takes only the small periodic damage of the Clock, not the listed
        // damage.
        isFriendlyFire = entityController.Team == PlagueTeam;

        health.OnDiedEvent += OnDeath;

        controller.OnBuffReceive += OnReceiveCure;
        clockCoroutine = buffController.StartCoroutine(Clock());

        if (SpreadFX)
        {
            // The spread effect is parented to the host and destroyed in Deactivate.
            spreadFXRef = Object.Instantiate(SpreadFX, controller.transform);
        }

        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            UpdateCounter();
        }

        return true;
    }

    public override void Deactivate()
    {
        if (clockCoroutine != null)
            controller.StopCoroutine(clockCoroutine);

        if (spreadFXRef)
        {
            Object.Destroy(spreadFXRef.gameObject);
        }

        controller.OnBuffReceive -= OnReceiveCure;
        health.OnDiedEvent -= OnDeath;
    }

    public override void Stack(BuffBase newInstance)
    {
        // The cast assumes the stacked instance is also a ThePlagueBuff.
        var damageList = ((ThePlagueBuff)newInstance).DamageList;
        foreach (var entityStack in damageList)
        {
            StackEntity(entityStack);
        }
    }

    private IEnumerator Clock()
    {
        // On PlagueTeam hosts the counter runs 0 to 4 over four ticks and damage lands on the
        // fifth, so one point of non-lethal damage every five seconds.
        int friendlyStacksNeeded = 4;
        int friendlyStacksCurrent = 0;
        int spreadCount = 0;
        int spreadNeed = 3;

        while (true)
        {
            yield return new WaitForSeconds(1);

            if (isFriendlyFire)
            {
                if (friendlyStacksCurrent == friendlyStacksNeeded)
                {
                    health.TakeDamage(new DamagePayload(1) { ColorOverride = OverrideDamageColor, IsLethal = false });
                    friendlyStacksCurrent = 0;
                }
                else
                {
                    friendlyStacksCurrent++;
                }
            }
            else
            {
                ApplyCombinedDamage();
            }

            // Spreading runs every third tick whether or not the host is on PlagueTeam.
            spreadCount++;
            if (spreadCount >= spreadNeed)
            {
                Spread();
                spreadCount = 0;
            }
        }
    }

    private void ApplyCombinedDamage()
    {
        // Entries are summed: 2 and 3.5 deal 5.5 damage, and the achievement is credited 5.
        float dmg = 0;

        foreach (var infected in DamageList)
        {
            var damageIndex = infected.Item2;
            var stackDamage = infected.Item3;

            dmg += stackDamage;

            // Entries with index -1 still deal damage but are not credited to ProgressManager.
            if (damageIndex != -1)
            {
                ProgressManager.Instance.DamageDeltAddValue(damageIndex, stackDamage);
            }
        }

        health.TakeDamage(new DamagePayload() { Value = dmg, ColorOverride = OverrideDamageColor, IsLethal = false });

        AchievementManager.Instance?.TriggerDamageDelt((int)dmg);
    }

    private void UpdateCounter()
    {
        if (!icon) return;

        if (isFriendlyFire)
        {
            // Hosts on PlagueTeam show a fixed counter of 1.
            icon.SetCounter(1);
            return;
        }

        float dmg = 0;

        foreach (var infected in DamageList)
        {
            var stackDamage = infected.Item3;

            dmg += stackDamage;
        }

        // The icon shows the floored total, for example 5 for 5.5.
        icon.SetCounter(Mathf.FloorToInt(dmg));
    }

    private void StackEntity((EntityController, int, float) incoming)
    {
        // An entry with neither an index nor a source entity is ignored.
        if (incoming.Item2 == -1 && incoming.Item1 == null) return;

        foreach (var item in DamageList)
        {
            // With index -1, entries match only when they have the same source. Otherwise the
            // first entry with an equal index matches whatever its source is.
            if (incoming.Item2 == -1 && item.Item1 != incoming.Item1) continue;

            if (item.Item2 == incoming.Item2)
            {
                // Only a stronger entry replaces the match: an existing (A,2,3) and an incoming
                // (B,2,5) leave (B,2,5), while an equal or weaker entry changes nothing.
                if (item.Item3 < incoming.Item3)
                {
                    DamageList.RemoveAll(x => x.Item1 == item.Item1 && x.Item2 == item.Item2 && x.Item3 == item.Item3);
                    DamageList.Add(incoming);

                    UpdateCounter();
                }

                // Returning here also keeps the foreach from going on over the list it has just
                // changed.
                return;
            }
        }

        DamageList.Add(incoming);

        UpdateCounter();
    }

    private void Spread()
    {
        if (spreadFXRef)
        {
            spreadFXRef.Activate(entityController, entityController);
        }

        if (!TargetSelectionHelper.GetAllUnitsInRadius(entityController.transform.position, spreadRadius, out var units, -1, false, false)) return;

        // The host is removed so it does not reinfect itself.
        units.Remove(entityController);

        foreach (var unit in units)
        {
            var unitBuffController = unit.GetComponent<BuffController>();

            // Units already carrying TheCure are skipped.
            if (!unitBuffController.TryGetBuff("TheCure", out _))
            {
                var newThePlague = new ThePlagueBuff();

                // The copied list lets the new buff's entries change without touching this buff's
                // list; the tuples are value types.
                newThePlague.DamageList = new List<(EntityController, int, float)>(DamageList);

                newThePlague.Id = Id;
                newThePlague.Sprite = Sprite;
                newThePlague.OverrideDamageColor = OverrideDamageColor;
                newThePlague.PlagueTeam = PlagueTeam;
                newThePlague.SpreadFX = SpreadFX;

                unitBuffController.ReceiveBuff(newThePlague, null);
            }
        }
    }

    private void OnDeath(Health _)
    {
        Spread();
        // OnPlagueDeathListener counts this tag toward CureProgress.
        entityController.Tags.Add("plagued");
    }

    private void OnReceiveCure(BuffBase newBuff)
    {
        if (newBuff.Id != "TheCure") return;

        controller.RemoveBuff(Id);
    }
}
