/*
 * Passes activations on to the nested effects until capLimit of them have gone through, then
 * ignores further activations until Reload restores the count. Reload runs as a coroutine and
 * waits for the cooldown, or for a single frame when the cooldown is negative.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class will say no to activations when a limit is reached,
/// there is the possibility of resetting after a arbitrary amount of seconds
/// </summary>
public class ActivationsCapEffect : EffectBase
{
    [SerializeField] private int capLimit = 1;
    [SerializeField] private float cooldown = -1f;
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    /// <summary>
    /// Number of activations left before the gate closes; Awake sets it to capLimit.
    /// </summary>
    private int cap;
    
    private void Awake()
    {
        cap = capLimit;
    }
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if(cap <= 0)
            return;
        
        cap--;

        // For example, with capLimit 1, the first call drops cap to 0 and starts the reload, but
        // its effects still run below.
        if (cap <= 0)
        {
            // The coroutine runs on this component when an activator is given, otherwise on the
            // owner. With neither of them, no reload starts and the cap stays at 0.
            var starter = activator ? this : (MonoBehaviour)owner;
            if (starter)
                starter.StartCoroutine(Reload());
        }
        
        foreach (var effectBase in effects)
        {
            effectBase.Activate(target, owner, activator);
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        foreach (var effectBase in effects)
        {
            effectBase.LoadAttributes(attributeController);
        }
    }

    private IEnumerator Reload()
    {
        // A negative cooldown waits one frame only.
        if (cooldown >= 0)
        {
            yield return new WaitForSeconds(cooldown);
        }
        else
        {
            yield return null;
        }
        cap = capLimit;
    }
}
