/*
 * Adds a damage-absorbing barrier to this object's Health. The barrier's size is shown on a
 * counter buff, and barriers with the same id add to one shared counter. It absorbs damage in a
 * pre-damage hook and destroys its own game object a second after it breaks.
 */
using UnityEngine;

public class SynergyBarrierSkill : MonoBehaviour
{
    [SerializeField] private float    barrierAmount = 10f;
    [SerializeField] private BuffId   barrierId     = BuffId.SynergyBarrier;
    [SerializeField] private string   buffIdNew     = "";
    [SerializeField] private Sprite   barrierIcon;
    [SerializeField] private int      priority;
    private                  BuffController     buffController;
    private                  GenericCounterBuff counterBuff;
    private                  Health             health;

    private void Awake()
    {
        health         = gameObject.GetComponentPlugged<Health>();
        buffController = gameObject.GetComponentPlugged<BuffController>();

        // An empty id falls back to the name of the barrierId enum value.
        if (buffIdNew == "")
        {
            buffIdNew = barrierId.ToString();
        }
    }

    private void Start()
    {
        // An existing buff with this id is reused and has this barrier's amount added, so several
        // barriers add to one counter. The existing buff must be a GenericCounterBuff for the
        // cast.
        if (buffController.TryGetBuff(buffIdNew, out var buff))
        {
            counterBuff = (GenericCounterBuff) buff;
            counterBuff.AddValue((int) barrierAmount);
        }
        else
        {
            counterBuff = new GenericCounterBuff((int) barrierAmount, buffIdNew, barrierIcon);
            buffController.ReceiveBuff(counterBuff, null);
        }
    }

    private void OnEnable()
    {
        // Registered with a priority so the damage hooks run in a set order. The same tuple is
        // removed in OnDisable.
        health.OnBeforeDamageDealt += (priority, ReduceDamage);
    }

    private void OnDisable()
    {
        health.OnBeforeDamageDealt -= (priority, ReduceDamage);
    }

    /// <summary>
    /// A hit below the remaining barrier is fully absorbed. Barrier 10 and hit 4 give counter -4,
    /// barrier 6 and damage 0. Counter changes truncate to int, so a hit of 4.5 lowers the counter
    /// by only 4.
    /// </summary>
    private DamagePayload ReduceDamage(DamagePayload payload)
    {
        if (payload.Value < barrierAmount)
        {
            counterBuff.AddValue((int) -payload.Value);
            barrierAmount -= payload.Value;
            payload.Value =  0f;
            return payload;
        }

        // A hit at or above the barrier takes it to zero and lets the rest through. Barrier 6 and
        // hit 8 pass 2 damage. Once the barrier is zero, further hits pass unchanged.
        counterBuff.AddValue((int) -barrierAmount);
        Destroy(gameObject, 1f);
        payload.Value -= barrierAmount;
        barrierAmount =  0f;
        return payload;
    }
}
