using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// A pretty simple class, it gives you options to tell what to do when entering a Buff Zone or getting a Buff.
/// So if you want an Orb to do something when passing through other orbs to apply an effect to it (Rate of fire)
/// Or to spawn a another orb.
/// </summary>
public class CastOnBuffChange : MonoBehaviour
{
    [SerializeField] private string buffId = "ChangeMe!";
    [SerializeField] private List<EffectBase> effectsReceive = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsStack = new List<EffectBase>();
    [SerializeField] private List<EffectBase> effectsRemove = new List<EffectBase>();

    /// <summary>
    /// The same entity is passed as both target and owner, with this gameObject as the activator.
    /// </summary>
    private EntityController entityController;
    private BuffController buffController;
    
    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled object from reacting
    /// to buff events.
    /// </summary>
    private void OnEnable()
    {
        buffController.OnBuffReceive += OnBuffReceive;
        buffController.OnBuffStack += OnBuffStack;
        buffController.OnBuffRemove += OnBuffRemove;
    }

    private void OnDisable()
    {
        buffController.OnBuffReceive -= OnBuffReceive;
        buffController.OnBuffStack -= OnBuffStack;
        buffController.OnBuffRemove -= OnBuffRemove;
    }

    private void OnBuffReceive(BuffBase buffBase)
    {
        // Only buffs whose Id matches buffId trigger effects. Each of the three lists is tied to
        // one event: receive, stack or remove.
        if(buffBase.Id != buffId)
            return;
        effectsReceive.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }
    
    private void OnBuffStack(BuffBase buffBase)
    {
        if(buffBase.Id != buffId)
            return;
        effectsStack.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }
    
    private void OnBuffRemove(BuffBase buffBase)
    {
        if(buffBase.Id != buffId)
            return;
        effectsRemove.ForEach(x => x.Activate(entityController, entityController, gameObject));
    }
}
