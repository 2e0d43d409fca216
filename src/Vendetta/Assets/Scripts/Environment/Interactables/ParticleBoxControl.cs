/*
 * A highlight box that shows a coloured particle effect when the ParticleBoxManager finds that it
 * matches the current request. In Start it turns emission off, clears its particles and registers
 * with the manager. CheckIfIsType holds the matching rules, and EnableEmission can still refuse
 * when its hero cannot take the targeted token.
 */
using UnityEngine;

public class ParticleBoxControl : MonoBehaviour
{
    [SerializeField] private ParticleSystem particleEmmiter;
    [SerializeField] private bool canOverrideColor = true;
    [SerializeField] private bool isHero = false;
    [SerializeField] private bool isItem = false;
    [SerializeField] private bool isOccupied = false;
    [SerializeField] private bool isMaw = false;
    [SerializeField] private bool receiveAnyToken = false;
    [SerializeField] private PartyHero heroTarget;
    private bool canReceiveItems = true;
    public bool IsActive = true;

    public void Start()
    {
        DisableEmission();
        particleEmmiter.Clear();
        ParticleBoxManager.Instance.RegisterTrigger(this);   
    }

    public void EnableEmission()
    {
        // The token check runs only when both a hero target and a targeted token are set;
        // otherwise emission always turns on.
        if (heroTarget)
            if(ParticleBoxManager.TargetToken != null)
                if (!heroTarget.CanReceiveToken(ParticleBoxManager.TargetToken))
                    return;

        var e = particleEmmiter.emission;
        e.enabled = true;
    }

    public void DisableEmission()
    {
        var e = particleEmmiter.emission;
        e.enabled = false;
    }
    public void ChangeColor(Color _particleColor)
    {
        if (!canOverrideColor)
            return;
        var part = particleEmmiter.main;
        part.startColor = _particleColor;
    }
    public void SetIfIsOccupied(bool _value)
    {
        isOccupied = _value;
    }
    public bool GetIfIsOccupied() { return isOccupied; }
    public void SetIfCanReceiveItems(bool _value)
    {
        canReceiveItems = _value;
    }
    public bool GetIfCanReceiveItems()
    {
        return canReceiveItems;
    }

    public bool CheckIfIsType(bool _heroSlot, bool _heroSlotOccupied, bool _itemSlot, bool _itemSlotOccupied, bool _maw, bool _anyToken)
    {
        // Checks run in this order and the first match wins: any-token boxes; then, while items
        // are accepted, item requests matching item boxes or occupied hero boxes; then hero boxes
        // whose occupancy equals the request; then maw boxes. Example: heroSlot true,
        // heroSlotOccupied false and maw true light empty hero boxes and maw boxes, but not
        // occupied hero boxes.
        if (_anyToken && receiveAnyToken)
            return true;
        if(canReceiveItems && _itemSlot)
        {
            if(isItem == _itemSlot || (isHero && isOccupied))
            {
                return true;
            }
        }
        if (_heroSlot && isHero == _heroSlot && isOccupied == _heroSlotOccupied)
        {
            return true;
        }
        if (_maw && isMaw == _maw)
        {
            return true;
        }
        return false;
    }
}
