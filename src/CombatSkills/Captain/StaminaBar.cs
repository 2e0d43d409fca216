/*
 * Turns each hit into stamina spending. Every Activate costs 5 stamina, forwards to the normal
 * effect list and restarts a regeneration coroutine, while the casting bar shows the fraction
 * left. Maximum stamina follows the hp attribute, and regeneration speed follows the staminaRegen
 * attribute. Reaching zero marks the bar exhausted and fires the last-hit effects. It also adds a
 * 2.75 penalty to the punchCD attribute, which lasts until stamina is full again; the regen
 * coroutine then lifts the penalty and forces the cooldown skill to reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaminaBar : EffectBase
{
    [SerializeField] private float staminaModifier = 1f;
    [SerializeField] private List<EffectBase> normalEffects = new List<EffectBase>();
    [SerializeField] private List<EffectBase> lastEffects = new List<EffectBase>();
    [SerializeField] private EffectBase tiredFX;
    [SerializeField] private EffectBase readyFX;
    [SerializeField] private CooldownLegoSkill cooldownLego;

    string punchCDKey = "punchCD";
    string staminaKey = "staminaRegen";
    private float overDelay = 2.75f;
    private float currentStamina = 100f;
    private float maxStamina = 100f;
    private float staminaLossHit = 5f;
    private float staminaRegen = .0333f;
    private float staminaRegenBase = .0333f;
    private float staminaRegenDelay = .5f;
    private bool isOver;
    /// <summary>
    /// Holds the punchCD contribution now applied, so UpdateMeter can remove exactly that value
    /// before adding the next one.
    /// </summary>
    private AttributeValue lastAdded = new AttributeValue();

    private AttributeController attributeController;
    private CastingBar castingBar;

    private Coroutine regenRef;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
        attributeController.OnAttributeChange += UpdateHealth;
    }


    private void Start()
    {
        UpdateHealth("hp");
    }

    private void UpdateHealth(string attributeKey)
    {
        if (attributeKey != "hp" && attributeKey != staminaKey)
            return;

        // Captured before the maximum changes, so a full bar stays full when hp changes, while a
        // partly spent bar keeps its absolute stamina.
        var defMaxStamina = maxStamina == currentStamina;

        var hpAtt = attributeController.GetAttribute("hp");
        // The floor of staminaLossHit means at least one hit always fits. With modifier 1, hp 40
        // gives a maximum of 40 and hp 2 gives 5.
        maxStamina = Mathf.Max(staminaLossHit, hpAtt.Value);
        maxStamina *= staminaModifier;
        if (defMaxStamina)
            currentStamina = maxStamina;

        var staminaAtt = attributeController.GetAttribute(staminaKey);
        // Regen is the fraction of the maximum gained per 0.1 s tick. With the base 0.0333 and no
        // staminaRegen bonus, an empty bar refills in about 30 ticks, roughly 3 seconds after the
        // 0.5 s delay.
        staminaRegen = (new AttributeValue(staminaRegenBase, 0f) + staminaAtt).Value;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        bool sendLastEffects = false;

        // While exhausted no stamina is spent, but the normal effects still fire and the regen
        // timer still restarts.
        if (!isOver)
        {
            currentStamina = Mathf.Max(0f, currentStamina - staminaLossHit);
            if(currentStamina == 0)
            {
                isOver = true;                
                sendLastEffects = true;
            }
            UpdateMeter();
        }

        var list = sendLastEffects ? lastEffects : normalEffects;
        foreach (var ef in list)
            ef.Activate(target, owner, activator);

        // Because the coroutine restarts on every hit, regeneration begins only after a pause in
        // hits.
        if (regenRef != null)
            StopCoroutine(regenRef);

        regenRef = StartCoroutine(RegenCoroutine());
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var item in normalEffects)
            item.LoadAttributes(attributeController);

        foreach (var item in lastEffects)
            item.LoadAttributes(attributeController);

        return;
    }

    void UpdateMeter()
    {
        var value = currentStamina / maxStamina;

        attributeController.RemoveAttributeValue(punchCDKey, lastAdded);
        // The penalty is 2.75 only when stamina is 0; otherwise a zero contribution replaces the
        // old one.
        lastAdded = new AttributeValue(currentStamina > 0f ? 0f : overDelay, 0f);
        attributeController.AddAttributeValue(punchCDKey, lastAdded);
        castingBar.SetValue(currentStamina / maxStamina);
    }

    IEnumerator RegenCoroutine()
    {
        if (isOver)
        {
            castingBar.SetColor(Color.red);
            tiredFX.Activate(null, null);
        }

        var regenDelay = staminaRegenDelay;
        // The first 0.1 s wait inside the loop brings the total pause up to staminaRegenDelay.
        yield return new WaitForSeconds(regenDelay - .1f);

        while (currentStamina < maxStamina)
        {
            yield return new WaitForSeconds(.1f);
            currentStamina += maxStamina * staminaRegen;
            
            // During exhaustion only the bar moves, so the punchCD penalty stays until the loop
            // finishes.
            if(isOver)
                castingBar.SetValue(currentStamina / maxStamina);
            else
                UpdateMeter();
        }

        // Clamps any overshoot from the last tick, then UpdateMeter clears the penalty. readyFX
        // and the cooldown reset run after every completed refill, not only after exhaustion.
        currentStamina = maxStamina;
        readyFX.Activate(null, null);
        UpdateMeter();
        castingBar.SetColor(Color.white);
        isOver = false;
        cooldownLego.ForceResetCooldown();
    }
}
