using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// You can make the unit gain a certain amount of attributes depending on stacks.
/// This is pretty useful if you want a stacking unit to be able to change his own stats when enough stacks acquired.
/// You just need to parent to a BuffController.
/// </summary>
public class StackingAttributePlugin : MonoBehaviour
{
    [SerializeField] private string buffId = "ChangeMe!";
    [SerializeField] private List<EffectBase> effectsStacksFirst = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsStacksGain = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsStacksMax = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsStacksEnd= new List<EffectBase>();

    private EntityController entityController;
    private BuffController buffController;
    private StackingAttributeBuff stackingBuff;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void OnEnable()
    {
        buffController.OnBuffReceive += OnBuffReceive;
        buffController.OnBuffRemove += OnBuffRemove;
    }

    private void OnDisable()
    {
        buffController.OnBuffReceive -= OnBuffReceive;
        buffController.OnBuffRemove -= OnBuffRemove;
    }

    private void OnBuffReceive(BuffBase buff)
    {
        if (buff.Id != buffId)
            return;
        // A buff with the matching id that is not a StackingAttributeBuff is ignored.
        stackingBuff = buff as StackingAttributeBuff;
        if(stackingBuff == null)
            return;
        // The first-stack effects run once each time the buff is received. After that, gain and
        // max effects follow the buff's own events.
        effectsStacksFirst.ForEach(x => x.Activate(entityController, entityController, gameObject));
        stackingBuff.OnStacksGain += ActivateStacksGain;
        stackingBuff.OnStacksMax += ActivateStacksMax;
    }

    private void OnBuffRemove(BuffBase buff)
    {
        if (buff.Id != buffId)
            return;
        // The end effects run on removal even if the buff was never a StackingAttributeBuff.
        effectsStacksEnd.ForEach(x => x.Activate(entityController, entityController, gameObject));
        if(stackingBuff == null)
            return;
        // Only the most recently received buff is unsubscribed. The reference itself is kept.
        stackingBuff.OnStacksGain -= ActivateStacksGain;
        stackingBuff.OnStacksMax -= ActivateStacksMax;
    }

    private void ActivateStacksMax()
    {
        // The entity is passed as both target and owner, with this gameObject as the activator.
        effectsStacksMax.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }

    private void ActivateStacksGain()
    {
        effectsStacksGain.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }
}
