/*
 * An effect and buff pair for a koi charge meter. The effect creates a MythicKoiBuff that carries
 * its sprite and gives it to the target's BuffController. The buff watches "koiCharges": it sends
 * each new value to MythicKoiController and shows it on the casting bar as a fraction of 100.
 */
using Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MythicKoiBuffEffect : EffectBase
{
    [SerializeField, AssetPickerByPath(Constants.assetImages_forBuffs)] Sprite sprite;
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // A null target is ignored.
        if (!target)
            return;
        BuffController buffController = target.gameObject.GetComponentPlugged<BuffController>();
        MythicKoiBuff actualBuff = new MythicKoiBuff() { Sprite = sprite };
        buffController.ReceiveBuff(actualBuff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController) { }
}

public class MythicKoiBuff : BuffBase
{
    BuffController controller;
    BuffIcon icon;

    AttributeController attributeController;
    CastingBar castingBar;

    public MythicKoiBuff()
    {
        Id = "MythicKoiBuff";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        attributeController = controller.GetComponent<AttributeController>();
        attributeController.OnAttributeChange += OnAttributeChange;
        castingBar = controller.GetComponent<CastingBar>();

        // The icon is only shown when a sprite was assigned by the effect.
        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }
        return true;
    }

    public override void Deactivate()
    {
    }

    public override void Stack(BuffBase newInstance)
    {
    }

    private void OnAttributeChange(string attKey)
    {
        if (attKey != "koiCharges")
            return;
        float charges = attributeController.GetAttribute("koiCharges").Value;
        MythicKoiController.SetCharges(charges);
        // 75 charges fill the bar to 0.75 and turn it red; the colour switches at 50, the same
        // threshold MythicKoiController uses.
        castingBar.SetValue(charges / 100);
        castingBar.SetColor(charges < 50 ? Color.white : Color.red);
    }
}
