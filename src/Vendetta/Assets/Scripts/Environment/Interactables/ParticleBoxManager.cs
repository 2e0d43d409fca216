/*
 * Registry of particle boxes that lights the ones matching a request and switches all of them off
 * again. Boxes add themselves through RegisterTrigger, and each box reads the static TargetToken
 * when it decides whether to emit.
 */
using System.Collections.Generic;
using UnityEngine;
public class ParticleBoxManager : MonoBehaviour
{
    public static ParticleBoxManager Instance;
    [SerializeField] private List<ParticleBoxControl> controllers = new List<ParticleBoxControl>();
    [SerializeField] public GameObject patParticleBox;
    public static ShopTokenDisplay TargetToken;

    private void Awake()
    {
        // A second manager removes only its own component, and the first one stays as Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }

    public void ActivateTriggers(bool _heroSlot, bool _heroSlotOccupied, bool _itemSlot, bool _itemSlotOccupied, bool _maw, bool _anyToken, Color _color)
    {
        // Everything is switched off first so boxes lit by an earlier request don't stay lit.
        // Matching boxes get the colour before emission starts.
        DeactivateTriggers();
        foreach (var trigger in controllers)
        {
            if(trigger.IsActive && trigger.CheckIfIsType(_heroSlot, _heroSlotOccupied, _itemSlot, _itemSlotOccupied, _maw, _anyToken))
            {
                trigger.ChangeColor(_color);
                trigger.EnableEmission();
            }
        }
    }

    public void DeactivateTriggers()
    {
        foreach (var trigger in controllers)
        {
            trigger.DisableEmission();
        }
    }
    public void RegisterTrigger(ParticleBoxControl _trigger)
    {
        controllers.Add(_trigger);
    }
}
