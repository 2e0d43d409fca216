/*
 * Tracks frostbite stacks on one entity and, once they reach 100, freezes it. While stacking, the
 * icon shows the count and a decay coroutine drains it until the buff removes itself. Freezing
 * clamps the stacks to 100, adds a "cdr" haste penalty, hooks BreakFunction into the target's
 * damage pipeline, and may apply a root, disarm and colour stun. After five seconds
 * ActiveCoroutine thaws the entity back to 20 stacks and decay resumes. Activate must run first,
 * because it assigns the controller, icon and health that every later call uses.
 */
using System;
using System.Collections;
using UnityEngine;
using Audio;
using Buffs;
using Buffs.Effect;

public class FrostbiteBuff : BuffBase
{
    /// <summary>
    /// Current stack count. On a new instance it is the amount to add; on the live buff it is the
    /// running total.
    /// </summary>
    public float StackAddition = 10;
    public Sprite StackingSprite;
    public Sprite ActiveSprite;
    public Sprite ActiveFirstSprite;
    public AudioClip ActiveSound;
    /// <summary>
    /// Only values above zero trigger the stun, so the default -1 means no stun.
    /// </summary>
    public float StunDuration = -1;
    public AttributeValue HasteModifier = new AttributeValue(0, -100);
    public AttributeValue HasteModifierBoss = new AttributeValue(0, -20);
    public bool Active;
    public bool Broken;
    /// <summary>
    /// Seconds added to the 3 second wait before decay starts after a stack is applied.
    /// </summary>
    public float ExtraDecayTime;
    /// <summary>
    /// Raised on every freeze, including a buff that freezes on its first application.
    /// </summary>
    public static Action<EntityController> OnEntityFreeze;
    public static Action<EntityController> OnEntityGetDebuff;
        
    private BuffController controller;
    private BuffIcon icon;
    private readonly float stackCap = 100;
    private readonly float naturalDecayValue = 2;
    private readonly float naturalDecayCooldown = 3f;
    private readonly float activeDuration = 5;
    private Coroutine decayCoroutineRef;
    private Coroutine activeCoroutineRef;
    private Health health;
    /// <summary>
    /// On the first hit that breaks the freeze, 15% of max health is added to the damage.
    /// </summary>
    private float breakDamageFactor = 0.15f;
    private float shateredDamageMult = 1.15f;
    private Color stunColor = new Color(.2392157f, .1568628f, .3254902f);
    private Color activeColor = new Color(0, .7019608f, 1);
    /// <summary>
    /// Absolute Time.time at which the current freeze ends.
    /// </summary>
    private float damageTimer;
    private bool isTargetBoss;
    private AttributeController attributeController;
    private EntityController entityController;
    (int, Func<DamagePayload, DamagePayload>) BreakFunction;

    public FrostbiteBuff()
    {
        // Other code finds this buff by this id, for example the check for an active freeze.
        Id = "Frostbite";
        BreakFunction = (1, new Func<DamagePayload, DamagePayload>(
            pdmg =>
            {
                // Heals and zero-damage payloads pass through without breaking the freeze.
                if (pdmg.Value <= 0)
                    return pdmg;
                // After the first break, each positive hit is multiplied by 1.15.
                if (Broken)
                    pdmg.Value *= shateredDamageMult;
                else
                {
                    SetBroken();
                    //when broken, set the damage increment before damage calculation
                    float damageIncrease = health.GetMax() * breakDamageFactor;
                    // Example: max health 200 gives +30 damage, or +10 on a "boss" entity.
                    if (entityController.IsOfTag("boss"))
                        damageIncrease /= 3;
                    pdmg.Value += damageIncrease;
                }

                return pdmg;
            }));
    }

    public override bool Activate(BuffController buffController, EntityController _owner)
    {
        controller = buffController;
        attributeController = controller.GetComponent<AttributeController>();
        entityController = buffController.GetComponent<EntityController>();
        isTargetBoss = entityController.Tags.Contains("boss");
        // Immunity is checked after the components are cached, so a refused activation still
        // leaves them assigned.
        if (controller.TryGetBuff("FrostbiteImmunity", out _))
            return false;
        
        icon = buffController.RequestBuffIcon(Id);
        health = controller.GetComponent<Health>();
        // A single application of 100 or more freezes at once and skips the stacking phase.
        if (StackAddition >= stackCap)
            ActivateFrostbite();
        else
        {
            //activate the non-active frostbite and start decaying coroutine
            icon.SetUp(StackingSprite);
            icon.SetCounter(Mathf.FloorToInt(StackAddition));
            decayCoroutineRef = controller.StartCoroutine(DecayCoroutine(naturalDecayCooldown + ExtraDecayTime));
        }
        OnEntityGetDebuff?.Invoke(entityController);
        return true;
    }

    /// <summary>
    /// Merges a reapplied instance into this one. A frozen entity ignores new stacks until it
    /// thaws.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
        if(controller.TryGetBuff("FrostbiteImmunity", out _))
            return;
        
        if (Active)
            return;
        
        FrostbiteBuff newFb = (FrostbiteBuff) newInstance;
        // Example: 10 stacks plus a 25-stack hit gives 35, which is below the cap, so the decay
        // timer restarts from its full delay.
        StackAddition += newFb.StackAddition;
        //stun duration also stacks, but takes only the most powerful one
        if (newFb.StunDuration > StunDuration)
            StunDuration = newFb.StunDuration;
        
        if (StackAddition >= stackCap)
        {
            ActivateFrostbite();
        }
        else
        {
            if(decayCoroutineRef != null)
                controller.StopCoroutine(decayCoroutineRef);
            decayCoroutineRef = controller.StartCoroutine(DecayCoroutine(naturalDecayCooldown + ExtraDecayTime));
            // The counter only jiggles when the incoming hit adds more than 10 stacks.
            icon.SetCounter(Mathf.FloorToInt(StackAddition), newFb.StackAddition > stackCap / 10);
        }
        
        icon.StopBlinking();
    }

    /// <summary>
    /// Freezes the entity. The stacks are pinned at the cap, and decay stops so they don't drain
    /// while frozen.
    /// </summary>
    private void ActivateFrostbite()
    {
        icon.SetUp(ActiveFirstSprite);
        icon.HideCounter();
        StackAddition = stackCap;
        Active = true;
        activeCoroutineRef = controller.StartCoroutine(ActiveCoroutine());

        //the base effect just stops attacks
        AttributeValue modifier = !isTargetBoss ? HasteModifier : HasteModifierBoss;
        attributeController.AddAttributeValue("cdr", modifier);
        //add the even more powerful effect when broken (damage debuff)
        health.OnBeforeDamageDealt += BreakFunction;
        

        if (ActiveSound)
            SoundManager.Play(ActiveSound, AudioVolumes.EffectVolume);
        
        //stun duration if applied, stops everything
        if (StunDuration > 0)
        {
            // A 3 second stun lasts 1 second on a boss.
            float stunDuration = StunDuration / (isTargetBoss ? 3 : 1);
            var rootBuff = new RootBuff { Duration = stunDuration };
            controller.ReceiveBuff(rootBuff);
            var disarmBuff = new DisarmBuff { Duration = stunDuration };
            controller.ReceiveBuff(disarmBuff);
            var changeColor = new ChangeColorBuff { Color = stunColor, Duration = stunDuration };
            controller.ReceiveBuff(changeColor);
        }
        
        if(decayCoroutineRef != null)
            controller.StopCoroutine(decayCoroutineRef);

        OnEntityFreeze?.Invoke(entityController);
    }

    /// <summary>
    /// Removes stacks from outside the buff. If the entity is frozen, it thaws first, leaving 100
    /// minus the reduction.
    /// </summary>
    public void ReduceStacks(float reduction)
    {
        //if frozen, only deactivate after all
        if (Active)
            DeactivateFrostbite(reduction);
        else
            StackAddition -= reduction;

        // Example: a reduction of 100 or more on a frozen target leaves 0 or fewer stacks, and the
        // whole buff is removed.
        if (StackAddition <= 0)
        {
            if(decayCoroutineRef != null)
                controller.StopCoroutine(decayCoroutineRef);
            if(activeCoroutineRef != null)
                controller.StopCoroutine(activeCoroutineRef);
            controller.RemoveBuff(Id);
        }
        else
        {
            icon.SetCounter(Mathf.FloorToInt(StackAddition), false);
            if (StackAddition <= stackCap / 4)
                icon.StartBlinking();
            else
                icon.StopBlinking();
        }
    }

    /// <summary>
    /// Thaws the entity. With the default argument, 20 stacks are removed, leaving 80.
    /// </summary>
    private void DeactivateFrostbite(float reduction = -1)
    {
        if(reduction < 0)
            reduction = stackCap / 5f;
        
        health.OnBeforeDamageDealt -= BreakFunction;

        StackAddition = stackCap - reduction;
        icon.SetUp(StackingSprite);
        icon.StopBlinking();
        icon.SetCounter(Mathf.FloorToInt(StackAddition));
        Active = false;
        Broken = false;

        // A zero delay makes the stacks start draining at once after a thaw.
        decayCoroutineRef = controller.StartCoroutine(DecayCoroutine(0));
        AttributeValue modifier = !isTargetBoss ? HasteModifier : HasteModifierBoss;
        attributeController.RemoveAttributeValue("cdr", modifier);
        
        if (activeCoroutineRef != null)
            controller.StopCoroutine(activeCoroutineRef);
    }

    /// <summary>
    /// Ends the buff. The decay coroutine that DeactivateFrostbite just started is stopped by the
    /// next lines, so the order matters.
    /// </summary>
    public override void Deactivate()
    {
        if (Active)
            DeactivateFrostbite();
        
        if(decayCoroutineRef != null)
            controller.StopCoroutine(decayCoroutineRef);
        if(activeCoroutineRef != null)
            controller.StopCoroutine(activeCoroutineRef);
        
        //HACK, this is a temporary solution to fix having the cdr value do not changing when the key reaches max
        //it is 100 regardless because with low probability the reduction can coincide with the reaching of max and not restore properly
        if (attributeController.GetAttribute("cdr").Mult < -100)
        {
            AttributeValue modifier = !isTargetBoss ? HasteModifier : HasteModifierBoss;
            attributeController.RemoveAttributeValue("cdr", modifier);
        }
    }

    /// <summary>
    /// Swaps the icon to the shattered sprite and switches BreakFunction to its damage-multiplier
    /// branch.
    /// </summary>
    public void SetBroken()
    {
        icon.SetUp(ActiveSprite);
        Broken = true;
    }

    /// <summary>
    /// Waits decayDelay, then removes 2 stacks every 0.2 seconds (10 per second). From 35 stacks,
    /// the 18th tick reaches -1 about 3.4 seconds in and removes the buff.
    /// </summary>
    private IEnumerator DecayCoroutine(float decayDelay)
    {
        yield return new WaitForSeconds(decayDelay);
        float quarterTime = stackCap / 4f;
        while (true)
        {
            StackAddition -= naturalDecayValue;
            icon.SetCounter(Mathf.FloorToInt(StackAddition), false);
            // The icon blinks at 25 stacks or fewer.
            if(StackAddition <= quarterTime)
                icon.StartBlinking();
            else
                icon.StopBlinking();
            
            if(StackAddition <= 0)
                break;
            yield return new WaitForSeconds(.2f);
        }
        controller.RemoveBuff(Id);
    }

    /// <summary>
    /// Keeps the freeze tint for 5 seconds and blinks the icon during the final second.
    /// </summary>
    private IEnumerator ActiveCoroutine()
    {
        damageTimer = activeDuration + Time.time;
        float quarter = activeDuration / 5;
        float tick = 0.2f;
        while (damageTimer > Time.time)
        {
            if(damageTimer - quarter < Time.time)
                icon.StartBlinking();
            else
                icon.StopBlinking();
            // Each tint lasts 0.3 seconds and is renewed every 0.2 seconds, so the colour never
            // lapses between ticks.
            var color = new ChangeColorBuff {Color = activeColor, Duration = tick * 1.5f };
            controller.ReceiveBuff(color);
            yield return new WaitForSeconds(tick);
        }
        // The thaw leaves 100 - 80 = 20 stacks.
        DeactivateFrostbite(80);
    }
}
