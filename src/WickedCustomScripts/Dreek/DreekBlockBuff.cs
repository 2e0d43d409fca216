/*
 * Absorbs incoming damage with a stock of block charges. On activation it hooks TakeHit into the
 * owner's Health pre-damage event, and every positive hit is zeroed while charges are spent. A hit
 * whose owner and target are closer than breakDistance costs breakLoss charges instead of one. If
 * such a hit empties the stock, it counts as a break that shows red text and fires BreakSkill.
 * Running out of charges removes the buff through the controller, and Deactivate unhooks the
 * handler.
 */
using Audio;
using FM.FloatingText;
using Lean.Localization;
using UnityEngine;

namespace WickedCustomScripts;

public class DreekBlockBuff : BuffBase
{
    public int Quantity;
    public BaseSkill BreakSkill;
        
    public AudioClip AudioDeflect;
    public AudioClip AudioEnd;

    private BuffController controller;
    private BuffIcon icon;
    private Health health;

    private float breakDistance = 2;
    private int breakLoss = 5;

    public DreekBlockBuff()
    {
        Id = "DreekBlock";
    }
        
    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        health = buffController.GetComponent<Health>();
        // Deactivate must pass the same (6, TakeHit) pair so the handler is actually removed.
        health.OnBeforeDamageDealt += (6, TakeHit);
        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite);
            icon.SetCounter(Quantity);
        }

        return true;
    }
        
    private DamagePayload TakeHit(DamagePayload payload)
    {
        // Zero or negative values pass through without spending a charge.
        if (payload.Value <= 0)
            return payload;

        bool breakHit = false;
        if (payload.Owner && payload.Target)
        {
            var ownerPos = payload.Owner.transform.position;
            var targetPos = payload.Target.transform.position;
            
            // Distance is measured in 2D, so z is ignored. Example: with Quantity 3, a hit at 1.5
            // units costs 5 and leaves -2, a break hit; at 3 units it costs 1 and leaves 2.
            breakHit = Vector2.Distance(ownerPos, targetPos) < breakDistance;
        }
        
        Quantity -= breakHit ? breakLoss : 1;
        bool isBreak = Quantity <= 0;
        if (icon)
            icon.SetCounter(Quantity);
        
        FMFloatingTextSpawner.Instance.Spawn(new FloatingTextInfo
        {
            Text = isBreak && breakHit ? LeanLocalization.GetTranslationText("Dreek_Break", "", null, true) : LeanLocalization.GetTranslationText("Item_Block", "", null, true),
            Color = isBreak && breakHit ? Color.red : Color.gray,
            Position = controller.transform.position,
        });

        if (BreakSkill != null && isBreak && breakHit)
        {
            BreakSkill.TrySkill(out _);
        }
        
        if (isBreak)
        {
            controller.RemoveBuff(Id);
            if (AudioEnd)
                SoundManager.Play(AudioEnd, AudioVolumes.EffectVolume);
        }
        else if (AudioDeflect)
        {
            SoundManager.Play(AudioDeflect, 0.75f * AudioVolumes.EffectVolume);
        }
        
        // The hit that spends the last charge is still fully absorbed.
        payload.Value = 0;
        return payload;
    }

    public override void Stack(BuffBase newInstance)
    {
        var aux = (DreekBlockBuff)newInstance;

        // Stacking keeps the larger charge count, so a weaker reapplication changes nothing.
        if (aux.Quantity <= Quantity)
            return;
        
        Quantity = aux.Quantity;
        if (icon)
        {
            icon.StopBlinking();
            icon.SetCounter(Quantity);
        }
    }

    public override void Deactivate()
    {
        health.OnBeforeDamageDealt -= (6, TakeHit);
    }
}
