/*
 * Gives a target that has a BuffController a new MedusaPetrifyBuff carrying this effect's sprite
 * and execute threshold. The buff keeps its own default Duration, and boss targets swap in the
 * buff's boss threshold when it activates.
 */
using UnityEngine;

public class MedusaPetrifyEffect : EffectBase
{
    [SerializeField] private float executePercent = .15f;
    [SerializeField] private Sprite buffSprite;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target || !target.TryGetComponent<BuffController>(out var buffController)) return;

        buffController.ReceiveBuff(new MedusaPetrifyBuff()
        {
            Sprite = buffSprite,
            ExecutePercent = executePercent
        }, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
