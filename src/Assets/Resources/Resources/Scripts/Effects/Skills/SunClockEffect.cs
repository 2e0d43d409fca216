/*
 * Forwards activation to one of four effect lists chosen by sun clock phase. LoadAttributes must
 * run before Activate: it stores the phase in mode and loads attributes into every list. Activate
 * then uses that stored phase instead of reading the clock again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SunClockEffect : EffectBase
{
    [SerializeField]
    private List<EffectBase> dawnEffects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> neutralDawnEffects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> nightEffects = new List<EffectBase>();
    [SerializeField]
    private List<EffectBase> neutralNightEffects = new List<EffectBase>();

    private SunClockManager sunCLock;

    /// <summary>
    /// Phase captured by the last LoadAttributes call: 0 dawn, 1 neutral dawn, 2 night, anything
    /// else neutral night. Before any load it is 0, which selects the dawn list.
    /// </summary>
    int mode;

    private void Start()
    {
        sunCLock = SunClockManager.Instance;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        // Without a manager nothing is activated, whatever mode holds.
        if (!sunCLock) return;

        switch (mode)
        {
            case 0:
                dawnEffects.ForEach(x => x.Activate(target, owner, activator));
                break;
            case 1:
                neutralDawnEffects.ForEach(x => x.Activate(target, owner, activator));
                break;
            case 2:
                nightEffects.ForEach(x => x.Activate(target, owner, activator));
                break;
            default:
                neutralNightEffects.ForEach(x => x.Activate(target, owner, activator)); 
                break;
        }
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // The manager is fetched here too, because LoadAttributes can run before this object's
        // Start.
        if (!sunCLock) sunCLock = SunClockManager.Instance;
        if (sunCLock) mode = sunCLock.GetSunTime();

        // All four lists are loaded whatever the phase, so the list that mode selects is always
        // prepared.
        dawnEffects.ForEach(x => x.LoadAttributes(attributeController));
        nightEffects.ForEach(x => x.LoadAttributes(attributeController));
        neutralDawnEffects.ForEach(x => x.LoadAttributes(attributeController));
        neutralNightEffects.ForEach(x => x.LoadAttributes(attributeController));
    }
}
