using System.Collections.Generic;
using UnityEngine;

public class OnHitController : MonoBehaviour
{
    [SerializeField] private List<EffectBase> effects = new List<EffectBase>();

    public OnHitController ownerOnHitController;

    private void Awake()
    {
        // The owner's effects are copied once, here, so ownerOnHitController must be set before
        // Awake. Effects added to the owner later are not copied.
        if (ownerOnHitController)
            effects.AddRange(ownerOnHitController.effects);
    }
    
    /// <summary>
    /// Sets the OnHitController whose effects are copied on Awake
    /// </summary>
    /// <param name="owner">OnHitController from where to copy onhitEffects</param>
    /// <param name="setOwner">Wether to seta the owner to the OnHitController of where this has been copied from</param>
    public void CopyEffects(OnHitController owner, bool setOwner = false)
    {
        // This only stores the reference; nothing is copied until Awake runs.
        if(setOwner)
            ownerOnHitController = owner;
    }
    
    public void AddEffect(EffectBase effectBase)
    {
        effects.Add(effectBase);
    }

    public List<EffectBase> GetEffects()
    {
        // This returns the live list, so callers that change it change this controller's effects.
        return effects;
    }
}
