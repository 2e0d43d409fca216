/*
 * Every 0.2 seconds, gets the units within radius from TargetSelectionHelper, passing the entity's
 * team, and shows their count on a counter buff. Bosses count as 3 toward enemiesNeeded. When the
 * threshold is met and nextSkill succeeds, polling stops and the buff is removed. Polling restarts
 * after the time returned by TrySkill.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class CastOnXEnemies : MonoBehaviour
{
    [SerializeField] private int enemiesNeeded = 10;
    [SerializeField] private float radius = 5;
    [SerializeField] private Sprite buffIcon;
    [SerializeField] private BaseSkill nextSkill;

    private EntityController entity;
    private AttributeController attributeController;
    private BuffController buffController;
    
    private GenericCounterBuff counterBuff;
    private Coroutine refreshRef;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void Start()
    {
        // One buff object is reused each time the buff is removed and given again.
        counterBuff = new GenericCounterBuff(0,"BlockOnXEnemies",buffIcon);
        StartCoroutine(TurnOn());
    }

    /// <summary>
    /// Start uses the default wait of 0, while a successful cast passes the time returned by
    /// TrySkill.
    /// </summary>
    private IEnumerator TurnOn(float waitTime = 0)
    {
        yield return new WaitForSeconds(waitTime);
        refreshRef = StartCoroutine(Refresh());
    }
    
    
    IEnumerator Refresh()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            TargetSelectionHelper.GetAllUnitsInRadius(transform.position,radius,out var units,entity.Team);

            // Gives the buff back when it is missing, for example after a removal in an earlier
            // tick.
            if (!buffController.TryGetBuff( "BlockOnXEnemies",out _))
            {
                buffController.ReceiveBuff(counterBuff,entity);
            }
            counterBuff.SetValue(units.Count);

            // With no units in range the buff is taken off, and it comes back on the next tick
            // with units.
            if (units.Count == 0) buffController.RemoveBuff("BlockOnXEnemies");

            // Two bosses plus four other units give 3+3+4 = 10, which meets the default of 10.
            var realCountUnits = units.Sum(x => x.IsOfTag("boss") ? 3 : 1);
            
            if (realCountUnits >= enemiesNeeded)
            {
                if (nextSkill.TrySkill(out var time))
                {
                    // Polling stops only when the cast succeeds. A failed TrySkill keeps polling
                    // and retries on the next tick.
                    StopCoroutine(refreshRef);
                    buffController.RemoveBuff("BlockOnXEnemies");
                    StartCoroutine(TurnOn(time));
                }
            }
        }
    }
}
