/*
 * A request set up in the inspector: applying it asks the ParticleBoxManager to light every box
 * that matches its flags, in its colour, and removing it switches all boxes off.
 */
using UnityEngine;
using UnityEngine.Events;
public class ParticleBoxTrigger : MonoBehaviour
{
    [SerializeField] private Color particleColor = new Color(1f,1f,1f,1f);
    [SerializeField] private bool heroSlot = true;
    [SerializeField] private bool heroSlotOccupied = false;
    [SerializeField] private bool itemSlot = false;
    [SerializeField] private bool itemSlotOccupied = false;
    [SerializeField] private bool maw = true;
    [SerializeField] private bool anyToken = false;
    [SerializeField] private bool isFood = false;

    public void TriggerApply()
    {
        ParticleBoxManager.Instance.ActivateTriggers(heroSlot, heroSlotOccupied, itemSlot, itemSlotOccupied, maw, anyToken, particleColor);        
    }

    public void TriggerRemove()
    {
        ParticleBoxManager.Instance.DeactivateTriggers();
    }

    public void TriggerSetColor(Color _color)
    {
        // Affects only the next TriggerApply; boxes already lit keep their colour.
        particleColor = _color;
    }
}
